using System;

namespace Store
{
    /// <summary>
    /// A product of the server's /product list, read with JsonUtility. icon is 1-based into the
    /// shop's coin sprites (0 for none), free a bonus fraction and amount an integer string.
    /// localizedPriceString comes from the store, copied in before the shop opens; while it is null
    /// the shop shows "$" + price.
    /// </summary>
    [Serializable]
    public class ProductInfo
    {
        public string pid;
        public string amount;
        public string price;
        public int icon;
        public float free;
        public bool noads;
        public int status;
        public string localizedPriceString;
    }
}
