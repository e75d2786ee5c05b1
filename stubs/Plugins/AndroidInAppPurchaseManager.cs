// Stand-in for the Android plugin's in-app billing (AndroidInAppPurchaseManager). No payment can
// be taken here, so every purchase answers unpaid, unless a test's own call to SetPaidForTest
// makes it paid. Owned products are kept in <persistentDataPath>/Inventory.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GooglePurchaseTemplate
{
	private string m_sku;

	public GooglePurchaseTemplate(string sku)
	{
		m_sku = sku;
	}

	public string SKU { get { return m_sku; } }
}

public class BillingResult
{
	private int m_response;
	private string m_message;
	private GooglePurchaseTemplate m_purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		m_response = response;
		m_message = message;
		m_purchase = purchase;
	}

	public bool isSuccess { get { return m_response == AndroidInAppPurchaseManager.RESPONSE_OK; } }

	public int response { get { return m_response; } }

	public string message { get { return m_message; } }

	public GooglePurchaseTemplate purchase { get { return m_purchase; } }
}

public class AndroidInventory
{
	private readonly List<GooglePurchaseTemplate> m_purchases = new List<GooglePurchaseTemplate>();

	public List<GooglePurchaseTemplate> purchases { get { return m_purchases; } }

	public bool IsProductPurchased(string sku)
	{
		return m_purchases.Exists(p => p.SKU == sku);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// Billing response codes.
	public const int RESPONSE_OK = 0;
	public const int RESPONSE_BILLING_UNAVAILABLE = 3;
	public const int RESPONSE_ERROR = 6;
	public const int RESPONSE_ITEM_ALREADY_OWNED = 7;
	public const int RESPONSE_ITEM_NOT_OWNED = 8;

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	private static bool m_paidForTest;

	private bool m_isConnected;
	private AndroidInventory m_inventory;

	static AndroidInAppPurchaseManager()
	{
		Engine.onReset += Clear;
	}

	private static void Clear()
	{
		ActionProductPurchased = null;
		ActionProductConsumed = null;
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
		m_paidForTest = false;
	}

	/// <summary>Tests only: makes the following purchases paid (true) or unpaid (false).</summary>
	public static void SetPaidForTest(bool paid)
	{
		m_paidForTest = paid;
	}

	public bool IsConnectd { get { return m_isConnected; } }

	public AndroidInventory inventory
	{
		get
		{
			if (m_inventory == null) m_inventory = LoadInventory();
			return m_inventory;
		}
	}

	private static string inventoryPath
	{
		get { return Path.Combine(Application.persistentDataPath, "Inventory.json"); }
	}

	/// <summary>
	/// The answer comes within the call and depends only on network reachability, while the real
	/// billing setup binds to the Play Store service on the device and answers later.
	/// </summary>
	public void loadStore()
	{
		BillingResult result;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			m_isConnected = false;
			result = new BillingResult(RESPONSE_BILLING_UNAVAILABLE, "Billing service unreachable.", null);
		}
		else
		{
			m_isConnected = true;
			result = new BillingResult(RESPONSE_OK, "Billing set up.", null);
		}
		if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(result);
	}

	/// <summary>
	/// Only the count of the locally kept inventory is reported, with no product details, while the
	/// real call asks Google Play for prices and the player's owned items.
	/// </summary>
	public void retrieveProducDetails()
	{
		BillingResult result;
		if (!m_isConnected)
		{
			result = new BillingResult(RESPONSE_BILLING_UNAVAILABLE, "Billing is not set up.", null);
		}
		else
		{
			result = new BillingResult(RESPONSE_OK, "Inventory holds " + inventory.purchases.Count + " products.", null);
		}
		if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(result);
	}

	/// <summary>
	/// Decides and answers within the call, with no purchase dialog, while the real flow opens
	/// Google Play's purchase screen and answers only after the player acts.
	/// </summary>
	public void purchase(string sku)
	{
		GooglePurchaseTemplate template = new GooglePurchaseTemplate(sku);
		BillingResult result;
		if (!m_isConnected)
		{
			result = new BillingResult(RESPONSE_BILLING_UNAVAILABLE, "Billing is not set up.", template);
		}
		else if (!m_paidForTest)
		{
			result = new BillingResult(RESPONSE_ERROR, "Unpaid: no payment can be taken on this host.", template);
		}
		else if (inventory.IsProductPurchased(sku))
		{
			result = new BillingResult(RESPONSE_ITEM_ALREADY_OWNED, "Item already owned.", template);
		}
		else
		{
			inventory.purchases.Add(template);
			SaveInventory();
			result = new BillingResult(RESPONSE_OK, "Purchased " + sku + ".", template);
		}
		if (ActionProductPurchased != null) ActionProductPurchased(result);
	}

	// The store answers a consume later, not within the call.
	public void consume(string sku)
	{
		StartCoroutine(Consume(sku));
	}

	private IEnumerator Consume(string sku)
	{
		yield return null;
		GooglePurchaseTemplate owned = inventory.purchases.Find(p => p.SKU == sku);
		BillingResult result;
		if (!m_isConnected)
		{
			result = new BillingResult(RESPONSE_BILLING_UNAVAILABLE, "Billing is not set up.", new GooglePurchaseTemplate(sku));
		}
		else if (owned == null)
		{
			result = new BillingResult(RESPONSE_ITEM_NOT_OWNED, "Item not owned.", new GooglePurchaseTemplate(sku));
		}
		else
		{
			inventory.purchases.Remove(owned);
			SaveInventory();
			result = new BillingResult(RESPONSE_OK, "Consumed " + sku + ".", owned);
		}
		if (ActionProductConsumed != null) ActionProductConsumed(result);
	}

	private static AndroidInventory LoadInventory()
	{
		AndroidInventory inv = new AndroidInventory();
		if (File.Exists(inventoryPath))
		{
			foreach (string sku in JsonSerializer.Deserialize<List<string>>(File.ReadAllText(inventoryPath)))
			{
				inv.purchases.Add(new GooglePurchaseTemplate(sku));
			}
		}
		return inv;
	}

	private void SaveInventory()
	{
		List<string> skus = new List<string>();
		foreach (GooglePurchaseTemplate p in inventory.purchases) skus.Add(p.SKU);
		File.WriteAllText(inventoryPath, JsonSerializer.Serialize(skus));
	}
}
