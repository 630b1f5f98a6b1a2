using UnityEngine.Purchasing;
using UnityEngine;

/// <summary>
/// Listener for Unity Purchasing. Each entry of Gold and Cash becomes a product id, and completed
/// purchases are credited to PlayerPrefs balances.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{

	/// <summary>
	/// These are static, so they outlive this component. Start skips initialization once a
	/// controller has been stored.
	/// </summary>
	private static IStoreController m_StoreController;    // The Unity Purchasing system.

	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	/// <summary>
	/// This prefix is prepended to every Gold and Cash entry to form the store product id, so the
	/// entries hold only the part after the final dot.
	/// </summary>
	public static string comID= "com.welsalor.realdriftblackfriday2017."; 


	public string[] Gold;
	public string[] Cash;

	/// <summary>
	/// GoldInt[i] is the amount credited for Gold[i], and CashInt[i] the amount for Cash[i]. Each
	/// amount array must be at least as long as its name array.
	/// </summary>
	public int[] GoldInt;
	public int[] CashInt;

	private int goldLength;
	private int cashLength;

	void Start()
	{
		// The lengths are cached here, so registration and ProcessPurchase only see the entries
		// present at Start.
		goldLength		=	Gold.Length;
		cashLength		=	Cash.Length;

		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}
	        
   	public void InitializePurchasing() 
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}
	
		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		for(int i = 0; i < goldLength; i++)
		{
			builder.AddProduct(comID + Gold[i], ProductType.NonConsumable);
		}
		for(int i = 0; i < cashLength; i++)
		{
			builder.AddProduct(comID + Cash[i], ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}



	/// <summary>
	/// index must be a valid Cash index, otherwise an IndexOutOfRangeException is thrown.
	/// </summary>
	public void BuyCash(int index)
	{
		string message	=	comID + Cash[index];	
		BuyProductID(message);
	}

	public void BuyGold(int index)
	{
		string message	=	comID + Gold[index];	
		BuyProductID(message);
	}
	

	/// <summary>
	/// This only starts a purchase; the result arrives later through ProcessPurchase or
	/// OnPurchaseFailed. Before initialization, or for an unavailable product, it just logs.
	/// </summary>
	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}


	//
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{

		// Ids are matched by exact ordinal comparison. An id matching neither array credits
		// nothing but is still returned as Complete.
		for(int i = 0; i < cashLength; i++)
		{
			if(string.Equals(args.purchasedProduct.definition.id, comID + Cash[i], System.StringComparison.Ordinal))
			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				// Cash products add to the "_coin" key, while Gold products add to "_money".
				int coin 	=	PlayerPrefs.GetInt("_coin") + CashInt[i];
				PlayerPrefs.SetInt("_coin", coin);
				// A PlayerPref component must sit on this same GameObject. Reflesh rereads both
				// keys and updates the texts.
				GetComponent<PlayerPref>().Reflesh();
				break;
			}
		}
		
		for(int i = 0; i < goldLength; i++)
		{
			if(string.Equals(args.purchasedProduct.definition.id, comID + Gold[i], System.StringComparison.Ordinal))
			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				int money 	=	PlayerPrefs.GetInt("_money") + GoldInt[i];
				PlayerPrefs.SetInt("_money", money);
				GetComponent<PlayerPref>().Reflesh();
				break;
			}
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
