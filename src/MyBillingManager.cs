/*
 * Runs in-app purchases through one of two stores, NIAPSample when MyGlobal.s.useNaverAPI is set
 * and AndroidInAppPurchaseManager otherwise, and reports each granted product through cbPurchased.
 * Callers run init first, which stores the purchase callback and, on the Android path, registers
 * every SKU in billing_ids along with the purchase, consume and setup listeners; loadStore then
 * opens the store. On the Android path the setup event chains to product retrieval, which copies
 * local prices into billing_ids, restores or consumes owned items, sets isInited and calls
 * cbLoadStore. Each purchase carries an MD5 payload of its SKU, which is checked again when the
 * purchase comes back.
 */
using UnityEngine;

public class MyBillingManager : MonoBehaviour {

	/// <summary>
	/// loadStore joins the three parts in the order 1, 2, 3, so the key must be split across them
	/// in that order.
	/// </summary>
	public string			base64EncodedPublicKey3 = "REPLACE_WITH_YOUR_PUBLIC_KEY";
	public string			base64EncodedPublicKey2 = "REPLACE_WITH_YOUR_PUBLIC_KEY";
	public string			base64EncodedPublicKey1 = "REPLACE_WITH_YOUR_PUBLIC_KEY";


	public string naver_appCode = "YOUR_NAVER_APP_CODE";
	public string naver_iapKey_test = "YOUR_NAVER_IAP_TEST_KEY";
	public string naver_iapKey = "YOUR_NAVER_IAP_KEY";
	
	
	public static MyBillingManager s;
	
	void Awake() {
		s = this;
	}
	
	//billing_ids
	internal bool isInited = false;
	/// <summary>
	/// Entries hold the SKU, the NIAPSample SKU and price, the managed flag and the local price;
	/// every lookup in this class searches this array by SKU.
	/// </summary>
	public BillingData[] billing_ids;

	
	/// <summary>
	/// Linear search that returns the first entry whose SKU matches, or null when none does; on the
	/// Android path UpdateStoreData fills in price and currency on these same objects.
	/// </summary>
	public BillingData getLocalPrice(string sku) {
		foreach(BillingData data in billing_ids) {
			if(data.SKU == sku) {
				return data;
			}
		}
		return null;
	}

	public System.Action<BillingData, bool> cbPurchased;
	/// <summary>
	/// The callback is replaced on every call, but store setup runs only while isInited is false,
	/// and on the Android path isInited turns true only after product retrieval succeeds.
	/// </summary>
	public void init(System.Action<BillingData, bool> cbPurchased) {
		this.cbPurchased = cbPurchased;
		if(!isInited) {
			if(MyGlobal.s.useNaverAPI) {
				NIAPSample.s.init(naver_appCode, naver_iapKey);
			}
			else {
				foreach(BillingData id in billing_ids) {
					Singletone<AndroidInAppPurchaseManager>.instance.addProduct(id.SKU);
				}
				Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);		
				Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);
				Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
			}
		}
	}


	public System.Action<string, string> cbLoadStore;
	public void loadStore(System.Action<string, string> cbLoadStore, BillingData[] products) {
		this.cbLoadStore = cbLoadStore;
		if(MyGlobal.s.useNaverAPI) {
			System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
			// Only managed products are queried on the NIAPSample path, and both the info and the
			// license request report to the same cbLoadStore.
			for(int i=0;i<products.Length;i++) {
				if(products[i].isManaged) {
					ids.Add(products[i].NaverSKU);
				}
			}
			string[] productCodes = ids.ToArray();
			NIAPSample.s.requestProductInfos(cbLoadStore, productCodes);
			NIAPSample.s.requestProductLicenses(cbLoadStore, productCodes);
		}
		else {
			// Results arrive through OnBillingConnected and then OnRetriveProductsFinised.
			Singletone<AndroidInAppPurchaseManager>.instance.loadStore(base64EncodedPublicKey1+base64EncodedPublicKey2+base64EncodedPublicKey3);	
		}
	}


	public void requestPurchase(string SKU) {
		// In cheat mode the first matching entry is granted at once with no store call; a SKU that
		// is not in billing_ids grants nothing.
		if(MyGlobal.isCheatMode) {
			foreach(BillingData data in billing_ids) {
				if(data.SKU == SKU) {
					cbPurchased(data, true);
					break;
				}
			}
		}
		else {
			UIMsgBox.show(Strings.s.connecting, 1);
			if(MyGlobal.s.useNaverAPI) {
				foreach(BillingData data in billing_ids) {
					// The lambda below captures this copy, so the callback grants the entry that
					// matched.
					BillingData finalData = data;
					if(finalData.SKU == SKU) {
						// completed grants the product, canceled shows a message, and any other
						// code closes the connecting box opened above.
						NIAPSample.s.requestPayment(finalData.NaverPrice, finalData.NaverSKU, SKU, (code, sku)=> {
							if(code == "completed") {
								cbPurchased(finalData, true);
							}
							else if(code == "canceled") {
								UIMsgBox.show(Strings.s.purchase_canceled, 1);
							}
							else {
								UIMsgBox.closeWindow();
							}
						});
						break;
					}
				}
			}
			else {
				// The payload is the MD5 hash of the SKU, which OnProcessingPurchasedProduct and
				// UpdateStoreData recompute before accepting the purchase.
				Singletone<AndroidInAppPurchaseManager>.instance.purchase(SKU, createDeveloperPayload(SKU));
			}
		}
	}

	private void consume(string SKU) {
		Singletone<AndroidInAppPurchaseManager>.instance.consume(SKU);
	}


	//billing
	//billing
	//billing
	//billing
	//billing
	//billing
	//billing
	//billing
	private string createDeveloperPayload(string SKU) {
		return MySecurityUtil.GetMd5Hash(SKU);
	}
	private bool isValidDeveloperPayload(string SKU, string payload) {
		return MySecurityUtil.GetMd5Hash(SKU) == payload;
	}
	//processing
	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {

		// A purchase whose payload does not match its SKU hash, or whose orderId is null, is
		// logged, shown as an error and consumed without granting anything.
		bool isOrderIDExist = purchase.orderId == null;
		bool isInvalidDeveloperPayload = !isValidDeveloperPayload(purchase.SKU, purchase.developerPayload);
		if(isInvalidDeveloperPayload || isOrderIDExist) {
			if(isInvalidDeveloperPayload)
				MyFlurryManager.s.logEvent("fake billing");
			else
				MyFlurryManager.s.logEvent("fake billing invalid orderID");
			UIMsgBox.show("Critical error", 1);
			consume(purchase.SKU);
		}
		else {
			// Otherwise the matching entry is granted only if the inventory also lists it as
			// purchased; managed items stay owned, and others are consumed so they can be bought
			// again.
			foreach(BillingData billingData in billing_ids) {
				if(billingData.SKU == purchase.SKU && Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(billingData.SKU)) {
					cbPurchased(billingData, true);
				
					if(billingData.isManaged) {
					}
					else {
						s.consume(billingData.SKU);
					}
					break;
				}
			}
		}
	}
	private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		foreach(BillingData billingData in billing_ids) {
			if(Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(billingData.SKU) && billingData.SKU == purchase.SKU) {

			}
		}
	}

	//events
	//events
	//events
	//events
	//events
	//events
	//events
	//events
	private void OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;
		// Any unsuccessful result shows the canceled message.
		if (result.isSuccess) {
			UIMsgBox.closeWindow();
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			UIMsgBox.show(Strings.s.purchase_canceled, 1);
		}

		Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
	}
	private void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;
		if (result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
		}
		
		
		
		Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}
	
	
	private void OnBillingConnected(CEvent e) {
		
		BillingResult result = e.data as BillingResult;	
		// The listener removes itself, so a later setup event does not start a second product
		// retrieval.
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		
		if (result.isSuccess) {
			Singletone<AndroidInAppPurchaseManager>.instance.addEventListener ("on_retrieve_produc_finished", OnRetriveProductsFinised);
			Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails ();
		} 

		Debug.Log ("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	
	private void OnRetriveProductsFinised(CEvent e) {
		
		BillingResult result = e.data as BillingResult;
		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener ("on_retrieve_produc_finished", OnRetriveProductsFinised);
				
		// On success, prices and ownership are refreshed before cbLoadStore fires with two empty
		// strings; on failure cbLoadStore is not called here.
		if (result.isSuccess) {
			UpdateStoreData();
			isInited = true;
			cbLoadStore(string.Empty, string.Empty);
		} else {
		}
		
	}
	
	
	//update values
	private void UpdateStoreData() {
		// For each entry, price and currency come from the inventory's product details when
		// present; an owned managed item is granted again with false in place of the true used for
		// new purchases, while an owned unmanaged item is consumed.
		foreach(BillingData billingData in billing_ids) {
			GooglePurchaseTemplate purchase = Singletone<AndroidInAppPurchaseManager>.instance.inventory.GetPurchaseDetails (billingData.SKU);
			GoogleProductTemplate productDetails_local = Singletone<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(billingData.SKU);
			if(productDetails_local != null) {
				billingData.price = productDetails_local.price;
				billingData.currency = productDetails_local.priceCurrencyCode;
			}
			if(purchase != null) {

				if(billingData.isManaged) {
					// A restore needs a matching payload and an orderId of exactly 37 characters;
					// anything else is only logged.
					if(!s.isValidDeveloperPayload(purchase.SKU, purchase.developerPayload) || purchase.orderId == null || purchase.orderId.Length != 37) {
						Debug.LogError("payload error:"+billingData.SKU+":"+purchase.developerPayload);
					}
					else
						cbPurchased(billingData, false);
				}
				else {
					consume(billingData.SKU);
				}
			}
		}
	}
}
