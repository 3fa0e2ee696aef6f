/*
 * Shows and hides a banner ad through one of three backends, chosen again at each call: a custom
 * in-game view when MyGlobal.s.useNaverAPI is set, the OneSDK plugin when useOneSDK holds, and
 * otherwise two AdMob banners, one anchored at the bottom and one at the top. init must run before
 * showBanner on the AdMob path, because it creates the banners that showBanner calls Show on. The
 * isOpen flag ties the two paths together, so hideBanner acts only after a showBanner call that
 * passed the network check.
 */
using UnityEngine;

public class MyAdManager : MonoBehaviour {

	public string ANDROID_BANNERS_AD_UNIT_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	public string IOS_BANNERS_AD_UNIT_ID = "YOUR_IOS_BANNER_AD_UNIT_ID";
	

	
	//only onesdk-japanese
	public int ONESDK_PUB_ID = 0;
	public int ONESDK_APP_ID_ANDROID = 0; 
	public int ONESDK_APP_ID_IOS = 0;
	
	/// <summary>
	/// Set in Awake to the instance that woke most recently; other scripts reach the manager
	/// through it.
	/// </summary>
	public static MyAdManager s;
	
	void Awake() {
		s = this;
	}
	
	private static GoogleMobileAdBanner bannerAdmob;
	private static GoogleMobileAdBanner bannerAdmobUpper;
	
	private bool isOpen = false;

	private bool useOneSDK { get {
			// Read on every call, so a change of Strings.languageCode between init and showBanner
			// switches the backend in use.
			return Strings.languageCode == "japanease";
		}}
	public void init() {
		isOpen = false;
		if(MyGlobal.s.useNaverAPI) {
		}
		else if(useOneSDK) {
			MyAndroidPlugin.oneSDKInit(ONESDK_PUB_ID, ONESDK_APP_ID_ANDROID);
		}
		else {
			GoogleMobileAd.Init(ANDROID_BANNERS_AD_UNIT_ID, IOS_BANNERS_AD_UNIT_ID);
			GoogleMobileAd.SetGender(GoogleGenger.Male);
			GoogleMobileAd.AddKeyword("game");
			GoogleMobileAd.SetBirthday(1989, AndroidMonth.MARCH, 18);
			GoogleMobileAd.TagForChildDirectedTreatment(false);
			
			bannerAdmob = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
			// Both banners start hidden and appear only when showBanner calls Show on one of them.
			bannerAdmob.ShowOnLoad = false;
			bannerAdmobUpper = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
			bannerAdmobUpper.ShowOnLoad = false;
		}
	}

	public void showBanner(bool bUpper = false) {

		
		// Without a connection nothing is shown and isOpen keeps its previous value.
		if(MySystemManager.s.isNetworkConnected())
		{
			isOpen = true;
			if(MyGlobal.s.useNaverAPI) {
				UIManager.s.uiCustomAD.open(bUpper);
			}
			else if(useOneSDK) {
				int presetY = 2;
				if(bUpper)
					presetY = 0;
				MyAndroidPlugin.oneSDKShow(0, 0, 1, presetY);
			}
			else {
				if(bUpper)
					bannerAdmobUpper.Show();
				else
					bannerAdmob.Show();
			}
		}
	}

	public void hideBanner() {
		if(isOpen) {
			isOpen = false;
			if(MyGlobal.s.useNaverAPI) {
				UIManager.s.uiCustomAD.close();
			}
			else if(useOneSDK) {
				MyAndroidPlugin.oneSDKClose();
			}
			else {
				// Both banners are hidden because the call does not say which one was shown; the
				// null checks cover a banner that init never created.
				if(bannerAdmobUpper != null)
					bannerAdmobUpper.Hide();
				if(bannerAdmob != null)
					bannerAdmob.Hide();
			}
		}
	}
}
