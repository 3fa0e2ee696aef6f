using UnityEngine;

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

public class ResponseLoadStoreNaverLicense {
	public string productCode;
	public string licenseStatusType;
}

public class ResponseLoadStoreNaver {
	public ResponseLoadStoreNaverLicense[] licenses;
}
