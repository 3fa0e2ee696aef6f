// Stand-in for the Naver in-app purchase Unity sample (NIAPSample): prints what it is asked;
// nothing is licensed and every payment answers "canceled" (unpaid).
using System;
using UnityEngine;

public class NIAPSample : MonoBehaviour
{
	static NIAPSample mInstance;

	public static NIAPSample s
	{
		get
		{
			if (mInstance == null) new GameObject("NIAPSample").AddComponent<NIAPSample>();
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	public void init(string appCode, string iapKey)
	{
		Debug.Log("Naver IAP: init " + appCode);
	}

	public void requestProductInfos(Action<string, string> cb, string[] productCodes)
	{
		Debug.Log("Naver IAP: product infos for " + string.Join(",", productCodes));
	}

	public void requestProductLicenses(Action<string, string> cb, string[] productCodes)
	{
		Debug.Log("Naver IAP: licenses for " + string.Join(",", productCodes) + ": none");
		cb("licenses", "{\"licenses\":[]}");
	}

	public void requestPayment(int price, string productCode, string extra, Action<string, string> cb)
	{
		Debug.Log("Naver IAP: payment " + productCode + " (" + price + "): unpaid");
		cb("canceled", extra);
	}
}
