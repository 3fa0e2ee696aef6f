/*
 * Reports named analytics events to Flurry, opening a session in Start and closing it in
 * OnDestroy, with SDK calls made only on Android and iOS.
 */
using UnityEngine;

public class MyFlurryManager : MonoBehaviour
{
    public static MyFlurryManager s;

    string FLURRY_API = "FLURRY_API_KEY_PLACEHOLDER";
    
    void Awake()
    {
        s = this;
    }


    public bool isAvailable { get { return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer); } }

    void Start()
    {
        if (isAvailable)
        {
            FlurryAgent.Instance.onStartSession(FLURRY_API);
        }
    }
    
    public void logEvent(string eventName)
    {
        // Every event is written to the console at error level on any platform, before the
        // platform check.
        Debug.LogError("Flurry Event: " + eventName);

        if (isAvailable)
        {
            FlurryAgent.Instance.logEvent(eventName);
        }
    }

    void OnDestroy()
    {
        if (isAvailable)
        {
            FlurryAgent.Instance.onEndSession();
        }
    }
}
