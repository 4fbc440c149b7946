/*
 * Holds one product's price: its id, numeric amount, localized display text and currency code.
 */
using UnityEngine;


public class BillingPriceData
{
	public string productid = string.Empty;
	public double price;
	public string localizedPrice = string.Empty;
	public string currencyCode = string.Empty;
}
