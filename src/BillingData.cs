/*
 * Serializable record of a store item's identifiers, flag and prices.
 */
using UnityEngine;
using System;

[Serializable]
public class BillingData
{
    public bool isManaged;
    public string SKU;   
    internal string price;
    internal string currency;
    public string NaverSKU;
    public int NaverPrice;
}
