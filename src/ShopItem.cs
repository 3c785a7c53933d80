/*
 * Draws one store product card and starts its purchase on tap. Setup fills the card from a
 * Store.ProductInfo and skips the work when given the same product again. Products with noads show
 * the ads-free badge and may lack a coin icon, while others always show one. A free share above
 * zero shows as a percent bonus and lifts the amount label. The price uses the localized string
 * when present, else "$" and the raw price. Status 1 or 2 picks the status badge and bonus
 * background. OnDestroy clears sprite references and asks Unity to unload unused assets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Sprite[] statusSprites;
    public Sprite[] coinSprites;
    public Sprite[] extraBGSprites;
    public GameObject extraBG;
    public Text amountText;
    public Text extraText;
    public Text priceText;
    public Image coinImage;
    public Image noAdsImage;
    public Image statusImage;
    public Button button;

    protected Store.ProductInfo info;
    private void Awake() {
        button.onClick.AddListener(OnBuyProduct);
    }

    private void OnDestroy() {
        button.onClick.RemoveListener(OnBuyProduct);
        statusSprites = null;
        coinSprites = null;
        extraBGSprites = null;
        Image[] images = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++) {
            images[i].sprite = null;
            images[i] = null;
        }
        Resources.UnloadUnusedAssets();
    }

    public void Setup(Store.ProductInfo value)
    {
        // Returns early when value == info, so passing the same product again leaves the card as
        // it is.
        if (info == value) {
            return;
        }
        info = value;

        if (info.noads) {
            if (info.free > 0f) {
                // free is a fraction shown as a percent, e.g. 0.15 gives "15%"; G7 rounds to seven
                // significant digits.
                extraText.text = ((info.free * 100f)).ToString("G7") + "%";
                extraBG.gameObject.SetActive(true);
                // The amount label sits at y 20 when the bonus badge shows and at y 5 otherwise.
                amountText.rectTransform.localPosition = new Vector3(-286, 20, 0);
            } else {
                extraText.text = " ";
                extraBG.gameObject.SetActive(false);
                amountText.rectTransform.localPosition = new Vector3(-286, 5, 0);
            }
            // amount is a string; int.Parse throws FormatException if it is not a whole number,
            // and 0 or less shows "Ads Free".
            if (int.Parse(info.amount) > 0) {
                amountText.text = string.Format("{0}", info.amount);
            } else {
                amountText.text = "Ads Free";
            }
            if (info.icon > 0) {
                // icon is 1-based: icon 1 uses coinSprites[0].
                coinImage.sprite = coinSprites[info.icon - 1];
                coinImage.SetNativeSize();
                coinImage.enabled = true;
            } else {
                coinImage.enabled = false;
                // With no icon the amount label shifts 70 left into the freed space, and the card
                // moves to first among its siblings.
                amountText.GetComponent<RectTransform>().anchoredPosition += new Vector2(-70,0);
                transform.SetAsFirstSibling();
            }
            noAdsImage.enabled = true;

        } else {
            amountText.text = string.Format("{0}", info.amount);
            // Products without noads need icon to be 1 or more, or the index falls below zero.
            coinImage.sprite = coinSprites[info.icon - 1];
            coinImage.SetNativeSize();
            coinImage.enabled = true;
            noAdsImage.enabled = false;

            if (info.free > 0f) {
                extraText.text = ((info.free * 100f)).ToString("G7") + "%";
                extraBG.gameObject.SetActive(true);
                amountText.rectTransform.localPosition = new Vector3(-286, 20, 0);
            }
            else {
                extraText.text = " ";
                extraBG.gameObject.SetActive(false);
                amountText.rectTransform.localPosition = new Vector3(-286, 5, 0);
            }
        }

        // A null localized string falls back to "$" followed by the raw price.
        if (info.localizedPriceString != null) {
            priceText.text = info.localizedPriceString;
        } else {
            priceText.text = "$" + info.price;
        }

        switch (info.status)
        {
            case 1:
                statusImage.gameObject.SetActive(true);
                statusImage.sprite = statusSprites[0];
                extraBG.GetComponent<Image>().sprite = extraBGSprites[0];
                break;

            case 2:
                statusImage.gameObject.SetActive(true);
                statusImage.sprite = statusSprites[1];
                extraBG.GetComponent<Image>().sprite = extraBGSprites[1];
                break;

            default:
                statusImage.gameObject.SetActive(false);
                // Any status other than 1 or 2 hides the status badge and uses the second bonus
                // background, as status 2 does.
                extraBG.GetComponent<Image>().sprite = extraBGSprites[1];
                break;
        }
    }

    public void OnBuyProduct() {
        // Passes the product's pid to the shared Purchaser instance; info must have been set by
        // Setup first.
        Purchaser.GetInstance().purchase(info.pid);
    }
}
