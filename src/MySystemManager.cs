/*
 * Singleton front for device services: sharing and language come from MyAndroidPlugin, and the
 * device id and network state come from Unity.
 */
using UnityEngine;

public class MySystemManager : MonoBehaviour
{
	public static MySystemManager s;
		
	void Awake()
	{
		s = this;
	}
	
	public void shareTextData(string headline, string subject, string message)
	{
		// The headline is passed as the plugin's last argument, after subject and message.
		MyAndroidPlugin.shareText(subject, message, headline);
	}
	
	
	public string getDeviceUID()
	{
		return UnityEngine.SystemInfo.deviceUniqueIdentifier;
	}
	
	
	public bool isNetworkConnected()
	{
		// True whenever any network route exists; this does not confirm that a server can be
		// reached.
		return (Application.internetReachability != NetworkReachability.NotReachable);
	}

	public string getCurrentLanguage()
	{
		return MyAndroidPlugin.getCurrentLanguage();
	}

	public string getCurrentCountry()
	{
		// No lookup is made; this always returns string.Empty.
		return string.Empty;
	}
}
