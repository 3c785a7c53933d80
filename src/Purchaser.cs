/*
 * Wraps Unity IAP in a lazily created single listener that sets up the store, starts purchases,
 * checks receipts and applies what the server grants. InitializePurchaser registers the products
 * and starts asynchronous initialization. The store then calls OnInitialized or
 * OnInitializeFailed, which set initSucess, fill StoreManager and dispatch events through
 * Global.eventDispatcher. purchase only starts a purchase after a successful initialization and
 * otherwise initializes again. ProcessPurchase validates each receipt locally and sends the
 * transactions to the server. VerifySucess then grants coins or no-ads and confirms the pending
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;
using Store;

public class Purchaser  :  IStoreListener
{
	/// <summary>
	/// Shared instance created on the first GetInstance call; the private constructor below leaves
	/// GetInstance as the only way to get one.
	/// </summary>
	private static Purchaser Instance;


    /// <summary>
    /// Set only in OnInitialized and null before then, which is why purchase checks it along with
    /// initSucess.
    /// </summary>
    private IStoreController m_Controller;
    /// <summary>
    /// Taken from the extension provider in OnInitialized, so restoreIOS must only be called after
    /// a successful initialization.
    /// </summary>
    private IAppleExtensions m_AppleExtensions;

    public ProductCollection m_ProductCollection;


    /// <summary>
    /// Set to true by OnInitialized and to false by OnInitializeFailed; purchase reads it to decide
    /// between buying and initializing again.
    /// </summary>
    public bool initSucess;
    private Purchaser()
    {
     
    }
    
    
    /// <summary>
    /// Event names passed to Global.eventDispatcher; listeners match on these strings, so changing
    /// a value changes which handlers fire.
    /// </summary>
    public static string Purchaser_Initialized_Sucess = "purchase_init_sucesss";
    public static string Purchaser_Initialized_Fail = "purchase_init_fail";
    public static string Purchaser_Purchase_Sucess = "purchaser_purchase_fail";
    public static string Purchaser_Purchase_Fail = "purchaser_purchase_fail";
    public static string Purchaser_Restore_Sucess= "purchase_restore_sucesss";
    public static string Purchaser_Restore_Fail = "purchase_restore_fail";

   
    
    /// <summary>
    /// Called by Unity IAP once initialization succeeds; it keeps the controller and Apple
    /// extension for later purchases and restores.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        DebugConfig.DebugLog("Billing sucessed to initialize!");
        this.m_Controller = controller;
        this.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();      
        m_ProductCollection = controller.products;


         initSucess = true;

        DebugConfig.DebugLog("Available items:");
        // Only products with availableToPurchase set reach StoreManager, each carrying its title,
        // description, currency code, numeric price as text and formatted price string.
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                StoreManager.Instance.AddLocalProduct(new LocalProductInfo(item.metadata.localizedTitle,
                    item.metadata.localizedDescription,
                    item.metadata.isoCurrencyCode,
                    item.metadata.localizedPrice.ToString(),
                    item.metadata.localizedPriceString));
            }
        }

        // Runs a restore on every successful initialization; the callback only logs the result,
        // while restored items come back through ProcessPurchase.
        m_AppleExtensions.RestoreTransactions((result) =>
        {
            if(result)
            {
				DebugConfig.ExportLog("restore:" + result);
            }
            else
            {
				DebugConfig.ExportLog("no  restore:" + result);
            }
                     
        });

        // Dispatched after the product loop, so listeners of the success event can already read
        // the products in StoreManager.
        Global.eventDispatcher.dispatchEvent(new Event(Purchaser_Initialized_Sucess, null));


    }
    public void restoreIOS()
    {
        // The empty callback ignores the restore result; any restored purchases are still
        // delivered through ProcessPurchase.
        m_AppleExtensions.RestoreTransactions((result) =>
        {
           
        });
    }
    
    /// <summary>
    /// Called by Unity IAP when initialization fails. Each of the three handled reasons dispatches
    /// the fail event with a message and shows a message panel; any other reason only clears
    /// initSucess and logs.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        initSucess = false;
        DebugConfig.DebugLog("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
            {
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                Global.eventDispatcher.dispatchEvent(new Event(Purchaser_Initialized_Fail, "Is your App correctly uploaded on the relevant publisher console?"));


                PanelManager.Instance.PushPanel(new MessageContext("Is your App correctly uploaded on the relevant publisher console?"));
                break;
            }
            case InitializationFailureReason.PurchasingUnavailable:
            {
                // Ask the user if billing is disabled in device settings.
                DebugConfig.DebugLog("Billing disabled!");

                Global.eventDispatcher.dispatchEvent(new Event(Purchaser_Initialized_Fail, "Billing disabled!"));

                PanelManager.Instance.PushPanel(new MessageContext("Billing disabled!"));
                break;
            }
            case InitializationFailureReason.NoProductsAvailable:
            {
                // Developer configuration error; check product metadata.
                DebugConfig.DebugLog("No products available for purchase!");

                Global.eventDispatcher.dispatchEvent(new Event(Purchaser_Initialized_Fail, "No products available for purchase!"));
                PanelManager.Instance.PushPanel(new MessageContext("No products available for purchase!"));
                break;
            }
        }

    }
    /// <summary>
    /// Returns Pending when receipt validation throws, so the store keeps the transaction open and
    /// no content is granted. Otherwise it starts the server request and returns Complete right
    /// away. The server reply arrives later in VerifySucess or VerifyFail.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
		DebugConfig.ExportLog("Purchase OK: " +e.purchasedProduct.definition.id);
		DebugConfig.ExportLog("Receipt: " + e.purchasedProduct.receipt);
      

        bool validPurchase = true; // Presume valid for platforms with no R.V.
        string debugStr = string.Empty;

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);               


        // On Google Play, result has a single product ID.
        // On Apple stores, receipts contain multiple products.
        List<PurchaseResultInfo> msg = new List<PurchaseResultInfo>();
        // Validate throws IAPSecurityException on a bad receipt. Each receipt it returns becomes
        // one PurchaseResultInfo, so an Apple receipt holding three products gives three entries
        // in msg.
        try
        {         
			DebugConfig.ExportLog ("f-------------");
			var result = validator.Validate(e.purchasedProduct.receipt);
			DebugConfig.ExportLog("Receipt is valid. Contents:");

            foreach (IPurchaseReceipt productReceipt in result)
            {
                PurchaseResultInfo info = new PurchaseResultInfo();
                info.productIDAdpter = productReceipt.productID;
                info.purchaseDate = productReceipt.purchaseDate.ToString();
                info.transactionID = productReceipt.transactionID;
                msg.Add(info);

                debugStr += "productID:" + productReceipt.productID + ",";
                debugStr += "purchaseDate:" + productReceipt.purchaseDate + ",";
                debugStr += "transactionID:" + productReceipt.transactionID+";";
            }
        }
        catch (IAPSecurityException)
        {
			DebugConfig.ExportLog("Invalid receipt, not unlocking content");
            validPurchase = false;
			return PurchaseProcessingResult.Pending;

        }

        if (validPurchase)
        {
         
                // The form carries a single field, "transaction", holding every entry of msg
                // serialized together by JsonHelper.
                WWWForm form = new WWWForm();
                PurchaseResultInfo[] transactionRecord = msg.ToArray();

                //for test
                foreach(var transaction in transactionRecord)
                {
                        transaction.purchaseDate = "12/12/2017 12:00:00";
                }

                string data = JsonHelper.arrayToArrayJson(transactionRecord);

                form.AddField("transaction",data);
			DebugConfig.ExportLog ("----:" + data);

			// Sends the form to the payment URL with success and failure callbacks; the success
			// callback passes along the purchased product so it can be confirmed after the grants
			// are applied.
			GameBase.Instance.request(URLConfig.GetUrl("/purchase/payment"), form, (response) =>
				{                    
					VerifySucess(response, e.purchasedProduct);

				}, (response) =>
				{
					VerifyFail(response);

				}, true, "GET");
        }

        // Reached before the server has answered; granting depends entirely on the later callback.
        return   PurchaseProcessingResult.Complete;
        


    }


    /// <summary>
    /// Parses the response as a NetResponseModel whose data is an array. For each non-null entry
    /// whose info is "success", it adds add_coin when that is above zero and sets noads if the user
    /// does not yet have it. For example, entries with add_coin 100 and 50 add 150 coins in total.
    /// </summary>
    private void VerifySucess(string response,Product product)
    {
        NetResponseModel<PurchaseVerifyResponseModel[]> netRes = JsonUtility.FromJson<NetResponseModel<PurchaseVerifyResponseModel[]>>(response);
        var purchaseVerifyResModel = netRes.data;
        foreach(var model in purchaseVerifyResModel)
        {
            if (model != null && model.info == "success")
            {
                if (model.add_coin > 0)
                {
                    UserInfoManager.Instance.alterLocalCoin(model.add_coin);
                }
                if (model.noads&& UserInfoManager.Instance.userInfo.noads==false)
                {
                    UserInfoManager.Instance.userInfo.noads = true;
                }
            }
        }
     



        // Runs after the loop whatever the entries said, finishing the transaction with the store;
        // the success event follows with the raw response.
        m_Controller.ConfirmPendingPurchase(product);

        Global.eventDispatcher.dispatchEvent(new Event(Purchaser_Purchase_Sucess, response));



    }

    /// <summary>
    /// Only dispatches the fail event with the raw response; the product is not confirmed here.
    /// </summary>
    private void VerifyFail(string response)
    {

        Global.eventDispatcher.dispatchEvent(new Event(Purchaser_Purchase_Fail, response));

    }


    /// <summary>
    /// Store callback for a purchase that did not go through; it logs the product id and reason and
    /// shows the reason to the player.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        DebugConfig.DebugLog("Purchase failed: " + item.definition.id);
        DebugConfig.DebugLog(r);

        AnimationManager.Instance.PlayRemind("Purchase failed: " + r.ToString());



    }


    /// <summary>
    /// Registers six products, five consumable and one non-consumable, each mapped to separate
    /// Google Play and Apple store IDs. UnityPurchasing.Initialize returns before the store
    /// answers; the outcome arrives in OnInitialized or OnInitializeFailed. purchase also calls
    /// this again after a failed start.
    /// </summary>
    public void InitializePurchaser()
    {
        DebugConfig.DebugLog("Initializing Unity IAP - should be called once");
        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(module);
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        // Configure product ID for Android and iOS Stores.

        builder.AddProduct("melrovan_coinpack1", ProductType.Consumable, new IDs
            {
                {"melrovan.coinpack_1", GooglePlay.Name},
                {"melrovan_coinpack1", AppleAppStore.Name}

            });

        builder.AddProduct("melrovan_coinpack2", ProductType.Consumable, new IDs
            {
                {"melrovan.coinpack_2", GooglePlay.Name},
                {"melrovan_coinpack2", AppleAppStore.Name}

            });


        builder.AddProduct("melrovan_coinpack3", ProductType.Consumable, new IDs
            {
                {"melrovan.coinpack_3", GooglePlay.Name},
                {"melrovan_coinpack3", AppleAppStore.Name}
            });


        builder.AddProduct("melrovan_coinpack4", ProductType.Consumable, new IDs
            {
                {"melrovan.coinpack_4", GooglePlay.Name},
                {"melrovan_coinpack4", AppleAppStore.Name}
            });


        builder.AddProduct("melrovan_coinpack5", ProductType.Consumable, new IDs
            {
                {"melrovan.coinpack_5", GooglePlay.Name},
                {"melrovan_coinpack5", AppleAppStore.Name}
            });

         builder.AddProduct("melrovan_noads", ProductType.NonConsumable, new IDs
             {
                 {"melrovan.noads_6", GooglePlay.Name},
                 { "melrovan_noads",AppleAppStore.Name}
             });
        UnityPurchasing.Initialize(this, builder);
    }


	/// <summary>
	/// Takes the generic product id registered in InitializePurchaser. If initialization has not
	/// succeeded, it shows a reminder and initializes again, but it does not retry the requested
	/// purchase, so the caller has to call purchase again later.
	/// </summary>
	public void purchase(string productId)
	{
		
		if(initSucess&&m_Controller!=null)
		{
        
			m_Controller.InitiatePurchase(productId);

		}
		else
		{
            AnimationManager.Instance.PlayRemind("purchaser init fail ,retry now");
			GetInstance().InitializePurchaser();
		}

	}

	/// <summary>
	/// Creates the instance on first use and returns that same object on every later call.
	/// </summary>
	public static Purchaser GetInstance()
	{
		
		if(Instance == null)
		{
            Instance = new Purchaser();
		}


		return Instance;
	}
}
