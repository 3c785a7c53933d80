/*
 * Shows a server-configured promotion. OnEnter loads the image whose address is element 1 of the
 * promotion array. Yes acts only when element 0 is "sale", buying the product named by element 2.
 * No closes the panel, while Yes leaves it open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromotionContext : BaseContext
{
    public PromotionContext()
        : base(Constants.PanelConstants.PROMOTION, "OnEnter", "OnExit")
    {
    }
}

public class PanelPromotion : AnimateInOutPanel
{
    public Text textContext;
    public Image imageContext;
    public Button buttonYes;
    public Button buttonNo;

    protected override void Initialize()
    {
        base.Initialize();
        buttonYes.onClick.AddListener(OnClickYes);
        buttonNo.onClick.AddListener(OnClickNo);
    }

    protected override void OnDestroy()
    {
        buttonYes.onClick.RemoveListener(OnClickYes);
        buttonNo.onClick.RemoveListener(OnClickNo);

        base.OnDestroy();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        AudioManager.Instance.PlayEffect("systemTips");
        string[] promotion = GameServerConfigInfoManager.Instance.Get_Promotion_1();
        // A single space blanks the label; no promotion text is set here.
        textContext.text = " ";

        GameBase.Instance.loadTexture(promotion[1], (Texture2D texture) =>
        {
            // Checked because the image may have been destroyed before the texture callback runs.
            // The sprite covers the whole texture with its pivot at the bottom-left corner.
            if (null != imageContext)
            {
                imageContext.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            }
        }, (string content) =>
            {

            });
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }
    private void OnClickNo()
    {
        OnClickClose();
    }

    private void OnClickYes()
    {
        string[] promotion = GameServerConfigInfoManager.Instance.Get_Promotion_1();
        // Any kind other than "sale" makes Yes do nothing.
        switch (promotion[0])
        {
            case "sale":
                Purchaser.GetInstance().purchase(promotion[2]);
                break;
        }
    }
    public void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }
}
