/*
 * Serializable country-to-currency entry; UIShop holds an array of these.
 */
using UnityEngine;

[System.Serializable]
public class currencyPair {
	public string country;
	public string currency;
	public bool backPos;
}
