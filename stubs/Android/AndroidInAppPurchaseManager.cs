// Stand-in for the Android Native plug-in's Google Play in-app billing (AndroidInAppPurchaseManager and its results) and its AndroidMessage popup: every purchase answers unpaid unless a test called AndroidNative.PayOnce.
using System.Collections.Generic;

public class BillingResult
{
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public int response { get; private set; }
	public string message { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }
	public bool isSuccess { get { return response == 0; } }
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string token;
	public string signature;
}

public class AndroidInventory
{
	readonly List<GooglePurchaseTemplate> _purchases = new List<GooglePurchaseTemplate>();

	public List<GooglePurchaseTemplate> purchases { get { return _purchases; } }

	public bool IsProductPurchased(string SKU)
	{
		return _purchases.Exists(p => p.SKU == SKU);
	}
}

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager>
{
	// Google Play billing response codes.
	const int OK = 0, USER_CANCELED = 1, ITEM_NOT_OWNED = 8;

	readonly List<string> products = new List<string>();
	readonly AndroidInventory _inventory = new AndroidInventory();

	public AndroidInventory inventory { get { return _inventory; } }

	public void addProduct(string SKU)
	{
		products.Add(SKU);
	}

	public void loadStore(string base64EncodedPublicKey)
	{
		// The key is ignored and setup always succeeds, unlike Google Play billing, which can fail
		// to set up.
		DispatchNextFrame("on_billing_setup_finished", new BillingResult(OK, "Setup successful.", null));
	}

	public void retrieveProducDetails()
	{
		// Google Play is never queried, so the inventory holds only this run's unconsumed
		// purchases.
		DispatchNextFrame("on_retrieve_produc_finished", new BillingResult(OK, "Inventory refresh done. " + products.Count + " products", null));
	}

	public void purchase(string SKU)
	{
		AndroidNative.Print("Google Play purchase screen: " + SKU);
		string receipt = AndroidNative.TakePayment();
		if (receipt == null)
		{
			AndroidNative.Print("purchase of " + SKU + " not paid");
			DispatchNextFrame("on_product_purchased", new BillingResult(USER_CANCELED, "User canceled.", null));
			return;
		}
		// The signature is empty, unlike a real Google Play purchase, which is signed.
		GooglePurchaseTemplate p = new GooglePurchaseTemplate { SKU = SKU, token = receipt, signature = string.Empty };
		_inventory.purchases.Add(p);
		AndroidNative.Print("purchase of " + SKU + " paid (test)");
		AndroidNative.Send("SetReceiptData", receipt);
		DispatchNextFrame("on_product_purchased", new BillingResult(OK, "Success", p));
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate p = _inventory.purchases.Find(x => x.SKU == SKU);
		if (p == null)
		{
			DispatchNextFrame("on_product_consumed", new BillingResult(ITEM_NOT_OWNED, "Item not owned", null));
			return;
		}
		_inventory.purchases.Remove(p);
		DispatchNextFrame("on_product_consumed", new BillingResult(OK, "Success", p));
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		AndroidNative.OpenDialog(title, message, new[] { "Ok" }, null, null);
		return new AndroidMessage();
	}
}
