using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Singleton store listener. It registers five consumable crystal packs and adds crystals to
/// UserData when the store reports a purchase.
/// </summary>
public class PurchaseController : MonoBehaviour, IStoreListener
{
    private IStoreController m_Controller;                          // The Unity Purchasing system.
    private IAppleExtensions m_AppleExtensions;                     // The store-specific Purchasing subsystems.

    public static PurchaseController instance;
    private bool m_PurchaseInProgress;
 
    public const string CRYSTAL_1 = "zenrotro_moneyclicker_crystal_001";
	public const string CRYSTAL_2 = "zenrotro_moneyclicker_crystal_002";
	public const string CRYSTAL_3 = "zenrotro_moneyclicker_crystal_003";
	public const string CRYSTAL_4 = "zenrotro_moneyclicker_crystal_004";
	public const string CRYSTAL_5 = "zenrotro_moneyclicker_crystal_005";

    public string crystal1PriceText;
    public string crystal2PriceText;
    public string crystal3PriceText;
    public string crystal4PriceText;
    public string crystal5PriceText;

    private int m_SelectedItemIndex = -1;

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
    public void Awake()
    {
        // Set before initialization starts so PurchaseWindow can read the price fields through the
        // singleton.
        instance = this;
        
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        builder.AddProduct(CRYSTAL_1, ProductType.Consumable);
        builder.AddProduct(CRYSTAL_2, ProductType.Consumable);
        builder.AddProduct(CRYSTAL_3, ProductType.Consumable);
        builder.AddProduct(CRYSTAL_4, ProductType.Consumable);
        builder.AddProduct(CRYSTAL_5, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);        
    }


    public void PurchaseProcess(string item) {
        // Precondition: store initialization has succeeded. m_Controller stays null until
        // OnInitialized runs.
        m_Controller.InitiatePurchase (item);
    }

    //  
    // --- IStoreListener
    //

    // [OnInitialized Method]--------------------------------------------------------------
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {

        //購入可能アイテムと値段取得
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        Debug.Log ("Available items:");
        // A price field stays null if the store returns no product with that id. PurchaseWindow
        // copies these fields only once, in its Start.
        foreach (var item in controller.products.all) {
						
						if (item.definition.id == CRYSTAL_1) {
							crystal1PriceText = item.metadata.localizedPriceString;
						} else if (item.definition.id == CRYSTAL_2) {
							crystal2PriceText = item.metadata.localizedPriceString;
						} else if (item.definition.id == CRYSTAL_3) {
							crystal3PriceText = item.metadata.localizedPriceString;
						} else if (item.definition.id == CRYSTAL_4) {
							crystal4PriceText = item.metadata.localizedPriceString;
						} else if (item.definition.id == CRYSTAL_5) {
							crystal5PriceText = item.metadata.localizedPriceString;
						} else {
							
						}
        }

      }
    //    
    // --- IStoreListener
    //

    // [PurchaseEvent API Method]------------------------------**********------------------------
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Returning Complete tells Unity Purchasing the transaction is finished, so the store will
        // not deliver it again. The credit must therefore be applied and saved before the return.
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        m_PurchaseInProgress = false;

		if (e.purchasedProduct.definition.id == CRYSTAL_1) {
			// Crystals per pack: 001 gives 100, 002 gives 210, 003 gives 600, 004 gives 900, 005
			// gives 1400.
			UserData.instance.data.currentCrystal += 100;
			Debug.Log ("Purchase1 Get!!!!!!!!!");

		} else if (e.purchasedProduct.definition.id == CRYSTAL_2) {
			UserData.instance.data.currentCrystal += 210;
			Debug.Log ("Purchase2 Get!!!!!!!!!");

		} else if (e.purchasedProduct.definition.id == CRYSTAL_3) {
			UserData.instance.data.currentCrystal += 600;
			Debug.Log ("Purchase3 Get!!!!!!!!!");

		} else if (e.purchasedProduct.definition.id == CRYSTAL_4) {
			UserData.instance.data.currentCrystal += 900;
			Debug.Log ("Purchase4 Get!!!!!!!!!");

		} else if (e.purchasedProduct.definition.id == CRYSTAL_5) {
			UserData.instance.data.currentCrystal += 1400;
			Debug.Log ("Purchase5 Get!!!!!!!!!");

      
		} else {
			// An unknown id still reaches Save and Complete, so it is acknowledged without any
			// credit.
			Debug.Log ("Purchase Processing is OK but item id is not found (>_<)");

		}

		// Persist the credit before acknowledging. A crash after Complete would otherwise lose
		// crystals the store will not resend.
		UserData.Save ();


        return PurchaseProcessingResult.Complete;
    }

    // [OnPurchaseFailed Method] --------------------

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        m_PurchaseInProgress = false;
    }
//////// [OnInitializeFailed Method]///////////////
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");

        // Reasons not listed here get only the generic log line above.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    // [OnTransactionsRestored Method]------------(Android can't used)
   private void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    // [OnDeferred Method]------------(Android can't used)
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);

    }

    /*---- コントローラの実装のためのアップデート -----*/
    public void Update()
    {

    }

}
