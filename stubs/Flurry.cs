// Stand-in for the Flurry Analytics Unity wrapper (FlurryAgent): prints what it is asked.
using UnityEngine;

public class FlurryAgent
{
	static FlurryAgent mInstance;

	public static FlurryAgent Instance
	{
		get
		{
			if (mInstance == null) mInstance = new FlurryAgent();
			return mInstance;
		}
	}

	public void onStartSession(string apiKey)
	{
		Debug.Log("Flurry: start session " + apiKey);
	}

	public void onEndSession()
	{
		Debug.Log("Flurry: end session");
	}

	public void logEvent(string eventId)
	{
		Debug.Log("Flurry: event " + eventId);
	}
}
