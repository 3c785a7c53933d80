/*
 * Shows the coin shop. The context carries the server's product list, and Setup turns it into one
 * ShopItem per product the first time the panel is entered. A reward-ad button, checked every
 * frame in Update, is visible only while an ad is ready. A one-time guide tip points at that
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopContext : BaseContext
{
    public NetResponseModel<Store.ProductInfo[]> infos
    {
        get; private set;
    }

    public ShopContext(NetResponseModel<Store.ProductInfo[]> infos) :
        base(Constants.PanelConstants.SHOP, "OnEnter", "OnExit")
    {
        this.infos = infos;
    }
}

public class PanelShop : AnimateInOutPanel
{
    public const string FirstFreeCoinTipsKey = "FirstFreeCoinTipsKey";

    public Button buttonGetCoin;
    public Text textMessage;
    [SerializeField]
    protected RectTransform itemsContainer;
    /// <summary>
    /// Once this is true, Setup returns at once, so later entries keep the items built the first
    /// time and ignore any new product list.
    /// </summary>
    protected bool isAssigned = false;

    protected override void Initialize()
    {
        base.Initialize();
        buttonGetCoin.onClick.AddListener(OnClickGetCoin);
    }

    protected override void OnDestroy()
    {
        buttonGetCoin.onClick.RemoveListener(OnClickGetCoin);
        base.OnDestroy();
    }

    public override void OnEnter(BaseContext context)
    {
        ShopContext shopCtx = context as ShopContext;
        // Items are built before base.OnEnter, so they already exist when the panel's entry runs.
        Setup(shopCtx.infos);
        base.OnEnter(context);
    }

    public void Setup(NetResponseModel<Store.ProductInfo[]> infos)
    {
        if (isAssigned)
        {
            return;
        }

        isAssigned = true;

        textMessage.text = " ";
        foreach (var info in infos.data)
        {
            var shopItem = ResourceManager.Instance.GetObject("Item/ShopItem");
            shopItem.transform.SetParent(itemsContainer, false);

            var itemLogic = shopItem.GetComponent<ShopItem>();
            itemLogic.Setup(info);
        }

        var firstFreeCoinTips = PlayerPrefs.GetInt(FirstFreeCoinTipsKey, 0);
        // The stored flag is set to 1 only when the tip is actually shown. As a result the tip
        // appears at most once across sessions, and it is not used up while no ad is ready.
        if (firstFreeCoinTips < 1 && WordjoyAdManager.Instance.RewardAdIsReady())
        {
            AnimationManager.Instance.ShowFirstGuideTips(FirstGuideType.FreeCoinTips, buttonGetCoin.gameObject);
            PlayerPrefs.SetInt(FirstFreeCoinTipsKey, 1);
        }
    }

    public void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }

    void OnClickGetCoin()
    {
        WJAnalytics.wjAnalytics(WJAnalytics.WatchRewardAds, 1);
        WordjoyAdManager.Instance.showRewardAd();
    }

    private void Update() {
        // Polled every frame so the button appears or hides as soon as ad readiness changes.
        if (WordjoyAdManager.Instance.RewardAdIsReady()) {
            buttonGetCoin.gameObject.SetActive(true);
        } else {
            buttonGetCoin.gameObject.SetActive(false);
        }
    }



}
