// Stand-in for Stan's Assets "Android Native" plugin (Singletone<T>, EventDispatcher, CEvent,
// Google Play Games connection and manager, cloud save, in-app billing). Nothing leaves the
// process: connecting succeeds, scores, achievements and cloud states are kept in memory and
// printed, the store loads with nothing owned and every purchase answers canceled (unpaid).
// Only a test may set AndroidInAppPurchaseManager.TestAnswersPaid to have purchases answer paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
	public CEvent(string name, object data)
	{
		this.name = name;
		this.data = data;
	}

	public string name { get; private set; }
	public object data { get; private set; }
}

public class EventDispatcher : MonoBehaviour
{
	Dictionary<string, List<Delegate>> mListeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, EventHandlerFunction handler)
	{
		add(eventName, handler);
	}

	public void addEventListener(string eventName, DataEventHandlerFunction handler)
	{
		add(eventName, handler);
	}

	public void removeEventListener(string eventName, EventHandlerFunction handler)
	{
		if (mListeners.ContainsKey(eventName)) mListeners[eventName].Remove(handler);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (mListeners.ContainsKey(eventName)) mListeners[eventName].Remove(handler);
	}

	public void dispatchEvent(string eventName, object data = null)
	{
		if (!mListeners.ContainsKey(eventName)) return;
		foreach (Delegate handler in mListeners[eventName].ToArray())
		{
			if (handler is EventHandlerFunction) ((EventHandlerFunction)handler)();
			else ((DataEventHandlerFunction)handler)(new CEvent(eventName, data));
		}
	}

	void add(string eventName, Delegate handler)
	{
		if (!mListeners.ContainsKey(eventName)) mListeners[eventName] = new List<Delegate>();
		mListeners[eventName].Add(handler);
	}
}

public class Singletone<T> : EventDispatcher where T : MonoBehaviour
{
	static T mInstance;

	public static T instance
	{
		get
		{
			if (mInstance == null) mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
			return mInstance;
		}
	}

	public static bool IsDestroyed { get { return mInstance == null; } }
}

public class AndroidNative
{
	public static void showMessage(string title, string message)
	{
		Debug.Log("AndroidNative message: " + title + ": " + message);
	}
}

// Google Play Games

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection : Singletone<GooglePlayConnection>
{
	public const string PLAYER_CONNECTED = "player_connected";
	public const string PLAYER_DISCONNECTED = "player_disconnected";
	GPConnectionState mState = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState state { get { return IsDestroyed ? GPConnectionState.STATE_DISCONNECTED : instance.mState; } }

	/// <summary>
	/// Connects at once and fires PLAYER_CONNECTED before returning. The real Google Play sign-in
	/// is asynchronous.
	/// </summary>
	public void connect()
	{
		mState = GPConnectionState.STATE_CONNECTED;
		Debug.Log("Google Play: connected");
		dispatchEvent(PLAYER_CONNECTED);
	}
}

public class GooglePlayerTemplate
{
	public string playerId;
}

public enum GPAchievementType { TYPE_STANDARD, TYPE_INCREMENTAL }
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }

public class GPAchievement
{
	public string id;
	public string name;
	public string description;
	public GPAchievementType type;
	public GPAchievementState state;
	public int currentSteps;
	public int totalSteps;
}

public class GooglePlayResult
{
	public GooglePlayResult(bool isSuccess)
	{
		this.isSuccess = isSuccess;
	}

	public bool isSuccess { get; private set; }
}

public class GooglePlayManager : Singletone<GooglePlayManager>
{
	public const string SCORE_SUBMITED = "score_submited";
	public const string ACHIEVEMENT_UPDATED = "achievement_updated";
	public const string ACHIEVEMENTS_LOADED = "achievements_loaded";
	public const string LEADERBOARDS_LOADED = "leaderboards_loaded";

	public GooglePlayerTemplate player = new GooglePlayerTemplate { playerId = Environment.UserName };
	public Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
	public Dictionary<string, int> scores = new Dictionary<string, int>();

	public GPAchievement GetAchievementd(string achievementId)
	{
		GPAchievement ach;
		achievements.TryGetValue(achievementId, out ach);
		return ach;
	}

	/// <summary>
	/// Keeps only the best score per leaderboard, in memory. Nothing reaches Google Play, and
	/// success is always reported.
	/// </summary>
	public void submitScore(string leaderboardId, int score)
	{
		if (!scores.ContainsKey(leaderboardId) || scores[leaderboardId] < score) scores[leaderboardId] = score;
		Debug.Log("Google Play: score " + score + " on " + leaderboardId + " (best " + scores[leaderboardId] + ")");
		dispatchEvent(SCORE_SUBMITED, new GooglePlayResult(true));
	}

	public void reportAchievement(string achievementId)
	{
		achievements[achievementId] = new GPAchievement { id = achievementId, name = achievementId, state = GPAchievementState.STATE_UNLOCKED };
		Debug.Log("Google Play: achievement " + achievementId + " unlocked");
		dispatchEvent(ACHIEVEMENT_UPDATED, new GooglePlayResult(true));
	}

	public void showLeaderBoard(string leaderboardId)
	{
		int score;
		Debug.Log("Google Play: leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out score) ? score.ToString() : "no score"));
	}

	public void showAchivmentsUI()
	{
		Debug.Log("Google Play: achievements unlocked: " + string.Join(", ", achievements.Keys));
	}
}

// Cloud save

public class GoogleCloudResult
{
	public bool isSuccess;
	public string message;
	public int stateKey;
	public byte[] stateData;
	public byte[] serverConflictData;
	public string resolvedVersion;
}

public class GoogleCloudManager : Singletone<GoogleCloudManager>
{
	public Dictionary<int, byte[]> states = new Dictionary<int, byte[]>();

	public void updateState(int stateKey, byte[] val)
	{
		states[stateKey] = val;
		Debug.Log("Google Cloud: state " + stateKey + " saved, " + val.Length + " bytes");
		dispatchEvent("state_updated", new GoogleCloudResult { isSuccess = true, message = "STATUS_OK", stateKey = stateKey, stateData = val });
	}

	/// <summary>
	/// An unknown key answers isSuccess false with an empty array, and states live only in memory.
	/// </summary>
	public void loadState(int stateKey)
	{
		bool found = states.ContainsKey(stateKey);
		Debug.Log("Google Cloud: state " + stateKey + (found ? " loaded" : " not found"));
		dispatchEvent("state_loaded", new GoogleCloudResult { isSuccess = found, message = found ? "STATUS_OK" : "STATUS_STATE_KEY_NOT_FOUND", stateKey = stateKey, stateData = found ? states[stateKey] : new byte[0] });
	}

	public void resolveState(int stateKey, byte[] resolvedData, string resolvedVersion)
	{
		states[stateKey] = resolvedData;
		Debug.Log("Google Cloud: state " + stateKey + " resolved");
		dispatchEvent("state_resolved", new GoogleCloudResult { isSuccess = true, message = "STATUS_OK", stateKey = stateKey, stateData = resolvedData, resolvedVersion = resolvedVersion });
	}
}

// In-app billing

public class GooglePurchaseTemplate
{
	public string orderId;
	public string SKU;
	public string developerPayload;
}

public class GoogleProductTemplate
{
	public string price;
	public string priceCurrencyCode;
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU)
	{
		return GetPurchaseDetails(SKU) != null;
	}

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		return purchases.Find(p => p.SKU == SKU);
	}

	// The stand-in store has no prices to tell.
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return null;
	}
}

public class BillingResult
{
	// Google Play billing response codes
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public int response { get; private set; }
	public string message { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }
	public bool isSuccess { get { return response == BILLING_RESPONSE_RESULT_OK; } }
}

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager>
{
	// Test hook: only a test's own code sets this; then purchases answer paid.
	public static bool TestAnswersPaid = false;
	static long mOrders;

	public AndroidInventory inventory = new AndroidInventory();
	List<string> mProducts = new List<string>();

	public void addProduct(string SKU)
	{
		mProducts.Add(SKU);
	}

	/// <summary>
	/// The public key is ignored and no store is contacted, yet setup always reports OK.
	/// </summary>
	public void loadStore(string base64EncodedPublicKey)
	{
		Debug.Log("Billing: store loaded with " + mProducts.Count + " products, nothing owned");
		dispatchEvent("on_billing_setup_finished", new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Setup successful."));
	}

	/// <summary>
	/// Always reports OK without fetching anything, so GetProductDetails still gives null.
	/// </summary>
	public void retrieveProducDetails()
	{
		dispatchEvent("on_retrieve_produc_finished", new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Inventory refresh successful."));
	}

	public void purchase(string SKU, string developerPayload)
	{
		if (TestAnswersPaid)
		{
			++mOrders;
			GooglePurchaseTemplate p = new GooglePurchaseTemplate { orderId = mOrders.ToString("D20") + "." + mOrders.ToString("D16"), SKU = SKU, developerPayload = developerPayload };
			inventory.purchases.Add(p);
			Debug.Log("Billing: purchase " + SKU + ": paid (test), order " + p.orderId);
			dispatchEvent("on_product_purchased", new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Success", p));
		}
		else
		{
			Debug.Log("Billing: purchase " + SKU + ": canceled, unpaid");
			dispatchEvent("on_product_purchased", new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_USER_CANCELED, "User canceled."));
		}
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate p = inventory.GetPurchaseDetails(SKU);
		inventory.purchases.Remove(p);
		Debug.Log("Billing: consume " + SKU + (p != null ? "" : ": not owned"));
		if (p != null)
			dispatchEvent("on_product_consumed", new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Successful consume of sku " + SKU, p));
		else
			dispatchEvent("on_product_consumed", new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned."));
	}
}
