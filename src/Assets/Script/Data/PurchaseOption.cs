/*
 * Holds a diamond pack for sale. The JSON constructor builds a title from the diamond count and a
 * price string ending in MCoins. WithProduct then overwrites title, description, product id and
 * price with store SKU data, keeps itemId and diamonds, and returns the same object.
 */
using UnityEngine;

public class PurchaseOption {
	public int itemId;
	public int diamonds;
	public string title;
	public string description;
	public string productIdentifier;
	public string currencySymbol;
	public string currencyCode;
	public string formattedPrice;

	public PurchaseOption() {}

	public PurchaseOption(GameJSON.PurchaseOption option) {
		this.title = "Buy " + option.diamonds + " Diamonds";
		this.itemId = option.itemId;
		this.diamonds = option.diamonds;
		this.productIdentifier = option.productIdentifier;
		this.formattedPrice = option.price + "MCoins";
	}

	public PurchaseOption WithProduct (GoogleSkuInfo product) {
		title = product.title;
		description = product.description;
		productIdentifier = product.productId;
		formattedPrice = product.price;
		return this;
	}
}
