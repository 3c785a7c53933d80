/*
 * Starts the Facebook and in-app purchase SDKs through a lazily created singleton. The private
 * constructor subscribes two purchaser handlers on the global event dispatcher, which happens on
 * first access to Instance. start then begins Facebook initialization and purchaser setup, and
 * when Facebook reports it is initialized the app is activated and Event_FBInitSucess is broadcast
 * with no payload.
 */
using UnityEngine;

public class SDKIniter
{
    public static string Event_FBInitSucess = "event_fbInitSucess";

    private static SDKIniter _instance;
    private SDKIniter()
    {
        Global.eventDispatcher.addEventListener(Purchaser.Purchaser_Initialized_Sucess, PurchaserInitSucess);
        Global.eventDispatcher.addEventListener(Purchaser.Purchaser_Initialized_Sucess, PurchaserInitFail);
    }
    public static SDKIniter Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SDKIniter();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 初始化sdk
    /// </summary>
    public void start()
    {
        // Facebook reports back through FBInitCallback, so purchaser setup starts without waiting
        // for it.
        UnityFB.init(FBInitCallback);
        //初始化支付SDK
        Purchaser.GetInstance().InitializePurchaser();
    }

    private void FBInitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.ActivateApp();
            Global.eventDispatcher.dispatchEvent(new Event(Event_FBInitSucess, null));
        }
        else
        {
            // On failure only a log line is written and Event_FBInitSucess is not dispatched, so
            // listeners waiting for it get no signal.
            DebugConfig.DebugLog("Failed to Initialize the Facebook SDK");

        }

    }
    private void PurchaserInitSucess(Event evt)
    {
        // Both handlers remove both listeners, so the first dispatch detaches the pair and
        // neither runs again.
        Global.eventDispatcher.removeEventListener(Purchaser.Purchaser_Initialized_Sucess, PurchaserInitSucess);
        Global.eventDispatcher.removeEventListener(Purchaser.Purchaser_Initialized_Sucess, PurchaserInitFail);
    }

    private void PurchaserInitFail(Event evt)
    {
        Global.eventDispatcher.removeEventListener(Purchaser.Purchaser_Initialized_Sucess, PurchaserInitSucess);
        Global.eventDispatcher.removeEventListener(Purchaser.Purchaser_Initialized_Sucess, PurchaserInitFail);
    }

}
