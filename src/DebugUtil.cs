using UnityEngine;

public class DebugUtil
{
	/// <summary>
	/// Passes the message unchanged to Unity's Debug.Log.
	/// </summary>
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
