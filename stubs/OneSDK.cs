// Stand-in for the OneSDK ad plugin (OneSDKPlugin): prints what it is asked; no ad is shown.
using UnityEngine;

public class OneSDKPlugin
{
	public static void oneSDKInit(int pubID, int appID, int category)
	{
		Debug.Log("OneSDK: init pub " + pubID + " app " + appID + " category " + category);
	}

	public static void oneSDKShow(float x, float y, int presetX, int presetY)
	{
		Debug.Log("OneSDK: show at " + x + "," + y + " preset " + presetX + "," + presetY);
	}

	public static void oneSDKClose()
	{
		Debug.Log("OneSDK: close");
	}
}
