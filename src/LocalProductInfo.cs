/// <summary>
/// A product as the app store describes it, with its price in the player's currency.
/// </summary>
public class LocalProductInfo
{
    public string localizedTitle;
    public string localizedDescription;
    public string isoCurrencyCode;
    public string localizedPrice;
    public string localizedPriceString;

    public LocalProductInfo(string localizedTitle, string localizedDescription, string isoCurrencyCode, string localizedPrice, string localizedPriceString)
    {
        this.localizedTitle = localizedTitle;
        this.localizedDescription = localizedDescription;
        this.isoCurrencyCode = isoCurrencyCode;
        this.localizedPrice = localizedPrice;
        this.localizedPriceString = localizedPriceString;
    }
}
