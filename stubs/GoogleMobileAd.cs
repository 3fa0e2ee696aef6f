// Stand-in for Stan's Assets "Google Mobile Ad" (AdMob) plugin: prints what it is asked; no ad is shown.
using UnityEngine;

public enum GoogleGenger { Unknown, Male, Female }

public enum AndroidMonth { JANUARY, FEBRUARY, MARCH, APRIL, MAY, JUNE, JULY, AUGUST, SEPTEMBER, OCTOBER, NOVEMBER, DECEMBER }

public enum GADBannerSize { BANNER, SMART_BANNER, IAB_MRECT, IAB_BANNER, IAB_LEADERBOARD }

public class GoogleMobileAdBanner
{
	TextAnchor mAnchor;
	GADBannerSize mSize;
	/// <summary>
	/// ShowOnLoad is stored but never read, as no banner ever loads; in the plugin a banner with it
	/// set shows itself once its ad has loaded.
	/// </summary>
	public bool ShowOnLoad { get; set; } = true;

	public GoogleMobileAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		mAnchor = anchor;
		mSize = size;
	}

	public void Show()
	{
		Debug.Log("GoogleMobileAd: show " + mSize + " banner at " + mAnchor);
	}

	public void Hide()
	{
		Debug.Log("GoogleMobileAd: hide " + mSize + " banner at " + mAnchor);
	}
}

public static class GoogleMobileAd
{
	public static void Init(string android_unit_id, string ios_unit_id)
	{
		Debug.Log("GoogleMobileAd: init " + android_unit_id + " / " + ios_unit_id);
	}

	public static void SetGender(GoogleGenger gender)
	{
		Debug.Log("GoogleMobileAd: gender " + gender);
	}

	public static void AddKeyword(string keyword)
	{
		Debug.Log("GoogleMobileAd: keyword " + keyword);
	}

	public static void SetBirthday(int year, AndroidMonth month, int day)
	{
		Debug.Log("GoogleMobileAd: birthday " + year + " " + month + " " + day);
	}

	public static void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
	{
		Debug.Log("GoogleMobileAd: child directed " + tagForChildDirectedTreatment);
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Debug.Log("GoogleMobileAd: create " + size + " banner at " + anchor);
		return new GoogleMobileAdBanner(anchor, size);
	}
}
