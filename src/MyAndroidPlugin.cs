/*
 * Forwards calls to Java methods of the same names on the current Unity Android activity, for the
 * OneSDK banner, text sharing, clearing local notifications, an installed-app check and the device
 * language. The activity is looked up from com.unity3d.player.UnityPlayer on first use and cached
 * in _currentActivity, so later calls reuse it.
 */
using UnityEngine;

public class MyAndroidPlugin {
	
	private static AndroidJavaObject _currentActivity;
	
	private static AndroidJavaObject currentActivity {
		get { 
			if (_currentActivity == null)
			{
				var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return _currentActivity;
		}
	}

	public static void oneSDKInit(int pubID, int appID) {
		currentActivity.Call("oneSDKInit", pubID, appID);
	}
	
	public static void oneSDKShow(float x, float y, int presetX, int presetY) {
		currentActivity.Call("oneSDKShow", x, y, presetX, presetY);
	}
	
	public static void oneSDKClose() {
		currentActivity.Call("oneSDKClose");
	}
	
	public static void shareText(string subject, string text, string chooserTitle) {
		currentActivity.Call("shareText", subject, text, chooserTitle);
	}
	public static void clearAllLocalNotification() {
		currentActivity.Call("clearAllLocalNotification");
	}
	/// <summary>
	/// Call&lt;T&gt; converts the Java return value to the bool or string returned here.
	/// </summary>
	public static bool isAppInstalled(string bundleID) { return currentActivity.Call<bool>("isAppInstalled", bundleID); }
	public static string getCurrentLanguage() { return currentActivity.Call<string>("getCurrentLanguage"); }

}
