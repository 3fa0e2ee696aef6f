/*
 * Runs the shop window, covering gold bought with gems, gem and item purchases through
 * MyBillingManager, app-install rewards and coupon codes. The static s, set in Awake, lets the
 * static billing callbacks CBPurchased and CBLoadStore refresh an open shop. Every balance change
 * ends in updateUI, which refreshes the select screen (saving through it) when that screen is
 * active, and otherwise saves directly. App rewards take two steps: OnBtnShopApp opens the market
 * and remembers the bundle ID, and OnApplicationPause claims the reward on resume once the app is
 * installed.
 */
using UnityEngine;
using System;

public class UIShop : UI
{
	/// <summary>
	/// Last shop instance that ran Awake; it is null before that, which CBPurchased checks.
	/// </summary>
	public static UIShop s;
    public UILabel labelDownloadApps;
    public UILabel labelMoney;
    public UILabel labelGem;
    public UIInput inputCode;
    public UIButton btnHeart;
    public UIButton btnMagnet;

    public UIAppListItem[] btnApp;

    public PriceLabelPair[] priceLabels;

    public currencyPair[] currencyPairs;


    /// <summary>
    /// Bundle ID waiting for its install; it is empty when none is pending.
    /// </summary>
    private string checkAppBundleID = string.Empty;

    void Awake()
    {
        s = this;
    }
    


	public override void open ()
	{
        MyAdManager.s.hideBanner();

        base.open();

        updateUI();

        foreach (UIAppListItem item in btnApp )
        {
            item.open();
        }



        // Each label shows the USD price unless Strings.languageCode matches one of the listed
        // codes; e.g. "korean" picks priceKRW, and any other code falls back to priceUSD.
        foreach( PriceLabelPair item in priceLabels )
        {
            string price = item.priceUSD;
            switch (Strings.languageCode)
            {
                case "japanease":
                    price = item.priceJPY;
                    break;
                case "korean":
                    price = item.priceKRW;
                    break;
                case "chinease1":
                    price = item.priceCNY;
                    break;
                case "chinease2":
                    price = item.priceTWD;
                    break;
            }
            item.Label.text = price;
        }
        // The reward line shows the gold amount from SaveData.REWARD_GOLD_APPS with the gold icon.
        labelDownloadApps.text = string.Format(Strings.s.download_apps, Strings.s.icon_gold + SaveData.REWARD_GOLD_APPS.Value.ToString("n0"));
	}


    //refreshes ui of shop and select into current stuation
    void updateUI()
    {
        // uiSelect.updateUI itself ends with SaveData.save, so both branches persist the new
        // balances.
        if (UIManager.s.uiSelect.gameObject.activeInHierarchy)
        {
            UIManager.s.uiSelect.updateUI();
        }
        else
        {
            SaveData.save();
        }
        labelMoney.text = string.Format("{0} {1:n0}", Strings.s.icon_gold, SaveData.money);
        labelGem.text = string.Format("{0} {1:n0}", Strings.s.icon_gem, SaveData.gems);

        // Owned heart and magnet items are greyed out by making their normal color the disabled
        // color.
        if (SaveData.heart_plus)
        {
            btnHeart.defaultColor = btnHeart.disabledColor;
            btnHeart.UpdateColor(true, true);
        }

        if (SaveData.magnetic_plus)
        {
            btnMagnet.defaultColor = btnMagnet.disabledColor;
            btnMagnet.UpdateColor(true, true);
        }

        foreach (UIAppListItem item in btnApp)
        {
            item.updateColor();
        }

    }

    public void OnBtnShopOK()
    {
        close();
    }

    /// <summary>
    /// Trades gems for gold after a confirm box. With fewer gems than the cost only a warning
    /// shows; on OK the gems are taken and the gold added together. Example:
    /// processShopBuyCoin(30000, 29) with 40 gems leaves 11 gems and adds 30000 gold.
    /// </summary>
    void processShopBuyCoin( int golds, int gems  )
    {
        if ( SaveData.gems < gems )
        {
            UIMsgBox.show( Strings.s.ALERT_NOT_ENOUGH_GEM, UIMsgBox.BTNTYPE.OK );
        }
        else
        {
            UIMsgBox.show(string.Format(Strings.s.ALERT_CHECK_BUY, Strings.s.icon_gold + golds.ToString("n0"), Strings.s.icon_gem, gems.ToString("n0")), 
                UIMsgBox.BTNTYPE.OK | UIMsgBox.BTNTYPE.CANCEL, delegate(UIMsgBox.BTN btn) { 
                    if (btn == UIMsgBox.BTN.OK)
                    {
                        SaveData.gems -= gems;
                        SaveData.money += golds;
                        updateUI();
                    }

                }, UIMsgBox.BTNTYPE.OK, 0f, true );
        }
    }

    public void OnBtnShopBuyCoin1()
    {
        processShopBuyCoin( 10000, 10 );
    }
    public void OnBtnShopBuyCoin2()
    {
        processShopBuyCoin( 30000, 29 );
    }
    public void OnBtnShopBuyCoin3()
    {
        processShopBuyCoin( 50000, 48  );
    }
    public void OnBtnShopBuyCoin4()
    {
        processShopBuyCoin( 100000, 95 );
    }

	/// <summary>
	/// Rebuilds heart_plus and magnetic_plus from a license list, but only when useNaverAPI is set,
	/// data is non-empty and func is "licenses". Both flags are cleared first, so an item missing
	/// from the list ends up not owned. A matching productCode sets its flag to whether
	/// licenseStatusType is "APPROVED", and for repeated codes the last entry wins. Entries 5 and 6
	/// of billing_ids identify the two items.
	/// </summary>
	public static void CBLoadStore(string func, string data)
	{
		if (MyGlobal.s.useNaverAPI && !string.IsNullOrEmpty(data) && func == "licenses")
		{
			SaveData.heart_plus = false;
			SaveData.magnetic_plus = false;

			ResponseLoadStoreNaver response = Strings.LoadJsonObjectFromString<ResponseLoadStoreNaver>(data);
			
			foreach ( ResponseLoadStoreNaverLicense item in response.licenses )	
			{
				if (item.productCode == MyBillingManager.s.billing_ids[5].NaverSKU)
				{
					SaveData.heart_plus = item.licenseStatusType == "APPROVED";
				}
				if (item.productCode == MyBillingManager.s.billing_ids[6].NaverSKU)
				{
					SaveData.magnetic_plus = item.licenseStatusType == "APPROVED";
				}
			}
		}
	}
	
	/// <summary>
	/// Applies a billing result by SKU. Gem packs are credited only when isNew is true, using each
	/// case's own amount (e.g. "gem20" adds 45). "hearts" and "magnets" set their flag on any call,
	/// and their message and event only for new purchases. Unknown SKUs change nothing, and the
	/// shop refreshes only for new purchases while an instance exists.
	/// </summary>
	public static void CBPurchased(BillingData dat, bool isNew)
	{
		switch (dat.SKU)
		{
		case "gem10":
			if (isNew)
			{
				SaveData.gems += 10;
				MyFlurryManager.s.logEvent("gem10");
			}
			break;
		case "gem20":
			if (isNew)
			{
				SaveData.gems += 45;
				MyFlurryManager.s.logEvent("gem20");
			}	
			break;
		case "gem50":
			if (isNew)
			{
				SaveData.gems += 130;
				MyFlurryManager.s.logEvent("gem50");
			}	
			break;
		case "gem100":
			if (isNew)
			{
				SaveData.gems += 320;
				MyFlurryManager.s.logEvent("gem100");
			}	
			break;
		case "gem200":
			if (isNew)
			{
				SaveData.gems += 800;
				MyFlurryManager.s.logEvent("gem200");
			}	
			break;
			
		case "hearts":
			SaveData.heart_plus = true;
			if (isNew)
			{
				MyFlurryManager.s.logEvent("heart");
				UIMsgBox.show( string.Format( Strings.s.ALERT_SUCCESFULLY_PURCHASED, Strings.s.life_1 ), UIMsgBox.BTNTYPE.OK );
			}
			break;
		case "magnets":
			SaveData.magnetic_plus = true;
			if (isNew)
			{
				MyFlurryManager.s.logEvent("magnet");
				UIMsgBox.show( string.Format( Strings.s.ALERT_SUCCESFULLY_PURCHASED, Strings.s.magnet ), UIMsgBox.BTNTYPE.OK );
			}	
			break;
		}
					
		if (isNew && s != null)
		{
			s.updateUI();
		}
	}	     

    public void OnBtnShopBuyDiamond1()
    {
		requestPurchase("gem10");
    }
    public void OnBtnShopBuyDiamond2()
    {
		requestPurchase("gem20");
    }	
    public void OnBtnShopBuyDiamond3()
    {
		requestPurchase("gem50");
    }	
    public void OnBtnShopBuyDiamond4()
    {
		requestPurchase("gem100");
    }		
    public void OnBtnShopBuyDiamond5()
    {
		requestPurchase("gem200");
		updateUI();
    }			


    public void OnBtnShopBuyLife()
    {
        if (SaveData.heart_plus)
        {
            UIMsgBox.show(Strings.s.purchased_already, UIMsgBox.BTNTYPE.OK);
        }
        else
        {
            UIMsgBox.show(Strings.s.heartplus_info, UIMsgBox.BTNTYPE.OK | UIMsgBox.BTNTYPE.CANCEL, delegate(UIMsgBox.BTN btn)
            {
                if (btn == UIMsgBox.BTN.OK)
                {
					requestPurchase("hearts");
                }

            }, UIMsgBox.BTNTYPE.OK, 0f, true);
        }
    }

    public void OnBtnShopBuyMagnet()
    {
        if (SaveData.magnetic_plus)
        {
            UIMsgBox.show(Strings.s.purchased_already, UIMsgBox.BTNTYPE.OK);
        }
        else
        {
            UIMsgBox.show(Strings.s.magnet_info, UIMsgBox.BTNTYPE.OK | UIMsgBox.BTNTYPE.CANCEL, delegate(UIMsgBox.BTN btn)
            {
                if (btn == UIMsgBox.BTN.OK)
                {
					requestPurchase("magnets");
                }

            }, UIMsgBox.BTNTYPE.OK, 0f, true);
        }
    }

	/// <summary>
	/// Only starts the purchase; nothing here credits the item.
	/// </summary>
	private void requestPurchase(string SKU)
	{
		MyBillingManager.s.requestPurchase(SKU);
	}

    /// <summary>
    /// Empty answer for message boxes that need a callback.
    /// </summary>
    void cbNull(UIMsgBox.BTN btn)
    {

    }

    /// <summary>
    /// Asks the server to reward an installed app by its bundle ID, and an empty ID sends nothing.
    /// "OK" adds REWARD_GOLD_APPS gold and shows it, while "fail already get" only reports. Both
    /// mark the app as done on every list item through saveData, then refresh. Any other result
    /// shows the invalid-coupon message and marks nothing, so the app can be claimed again.
    /// </summary>
    void processBtnShopApp(string bundleID)
    {
        if (!string.IsNullOrEmpty(bundleID))
        {
            MyProtocol.s.request_Coupon(bundleID,
                delegate(return_Basic retBasic, string json)
                {
                    if (retBasic.result == "OK")
                    {
                        MyFlurryManager.s.logEvent("reward " + bundleID);
                        int rewardGold = SaveData.REWARD_GOLD_APPS.Value;
                        SaveData.money += rewardGold;

                        UIMsgBox.closeWindowImmediately();
                        UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + rewardGold.ToString("n0")), UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
                        {
                        }, UIMsgBox.BTNTYPE.OK, 0f, true);

                        foreach (UIAppListItem item in btnApp)
                        {
                            item.saveData(bundleID);
                        }
                        updateUI();
                    }
                    else if (retBasic.result == "fail already get")
                    {
						UIMsgBox.show(Strings.s.purchased_already, UIMsgBox.BTNTYPE.OK);

						foreach (UIAppListItem item in btnApp)
						{
							item.saveData(bundleID);
						}
                        updateUI();
                    }
                    else
                    {
                        UIMsgBox.show(Strings.s.invalid_coupon, UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
                        {
                        }, UIMsgBox.BTNTYPE.OK, 0f, true);
                    }
                    

                });
        }
    }

    /// <summary>
    /// On resume, rechecks the app last opened from the shop; once it is installed, its request goes
    /// out and checkAppBundleID is cleared, so a later resume sends no other.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        if (!bPause)
        {
            if (MyAndroidPlugin.isAppInstalled(checkAppBundleID))
            {
                processBtnShopApp(checkAppBundleID);
                checkAppBundleID = string.Empty;
            }
        }        
    }

    /// <summary>
    /// Always opens the app's market page, but only an app not yet rewarded is stored in
    /// checkAppBundleID for the check on resume. Buttons without a UIAppListItem are ignored.
    /// </summary>
    public void OnBtnShopApp(GameObject src)
    {
        UIAppListItem appListItem = src.GetComponent<UIAppListItem>();
        if (appListItem != null)
        {
            if (appListItem.isPurchased())
            {
			    UIMsgBox.show(Strings.s.purchased_already, UIMsgBox.BTNTYPE.OK, cbNull, UIMsgBox.BTNTYPE.OK, 0f, true);
            }
            else
            {
                updateUI();
                checkAppBundleID = appListItem.bundleID;
            }

            Application.OpenURL(appListItem.marketURL);   
        }
    }


    /// <summary>
    /// Clears the input field, then sends the lowercased code, so "ABC" and "abc" are the same
    /// coupon. On "OK" the gem reward is the parsed coupon amount, with 0 replaced by 2; e.g.
    /// amount 5 adds 5 gems and amount 0 adds 2. Already-used, expired and other results each show
    /// only a message.
    /// </summary>
    public void OnSubmitCode(string code)
    {
        inputCode.text = string.Empty;
        if (!string.IsNullOrEmpty( code ))
        {
            MyProtocol.s.request_Coupon(code.ToLower(),
                delegate(return_Basic retBasic, string json)
                {
                    if (retBasic.result == "OK")
                    {
                        return_Coupon coupon = Strings.LoadJsonObjectFromString<return_Coupon>(json);
                        
                        MyFlurryManager.s.logEvent("reward " + code);

                        int reward = coupon.amount;
                        if (reward == 0) reward = 2;

                        SaveData.gems += reward;


                        UIMsgBox.closeWindowImmediately();
                        UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gem + reward.ToString("n0")), UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
                        {
                        }, UIMsgBox.BTNTYPE.OK, 0f, true);

                        updateUI();
                    }
                    else if (retBasic.result == "fail already get")
                    {
                        UIMsgBox.show(Strings.s.purchased_already, UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
                        {
                        }, UIMsgBox.BTNTYPE.OK, 0f, true);
                    }
                    else if (retBasic.result == "fail coupon expired" )
                    {
                        UIMsgBox.show(Strings.s.expired_coupon, UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
                        {
                        }, UIMsgBox.BTNTYPE.OK, 0f, true);
                    }
                    else
                    {
                        UIMsgBox.show(Strings.s.invalid_coupon, UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
                        {
                        }, UIMsgBox.BTNTYPE.OK, 0f, true);
                    }
                    

                });

        }

    }
}


/// <summary>
/// Label and its per-currency price texts, set in the inspector; UIShop.open writes one of the
/// price strings into Label.
/// </summary>
[System.Serializable]
public class PriceLabelPair {
	public string sku;
	public UILabel Label;
	
	public string priceUSD;
	public string priceKRW;
	public string priceTWD;
	public string priceJPY;
	public string priceCNY;
}

/// <summary>
/// One license entry as parsed by CBLoadStore.
/// </summary>
public class ResponseLoadStoreNaverLicense {
	public string productCode;
	public string licenseStatusType;
}

/// <summary>
/// Top-level license list that CBLoadStore parses from the store data.
/// </summary>
public class ResponseLoadStoreNaver {
	public ResponseLoadStoreNaverLicense[] licenses;
}
