/*
 * Fetches the product catalogue from the "/product" URL through GameBase, parses the JSON with
 * JsonUtility into NetResponseModel<ProductInfo[]>, and indexes the products by pid for
 * GetProductInfo. RequestAllProductInfos is the retrying path: it clears earlier results, tries up
 * to three times, and dispatches "requestAllProductInfos" with true on success or false once the
 * attempts are used up. isRequesting stops a second retry chain from starting while one is
 * running, and IsCompleted reports whether data has been parsed. Local products are collected
 * separately through AddLocalProduct.
 */
using UnityEngine;
using WordJoy;
using System.Collections.Generic;

namespace Store
{
    public class StoreManager
    {
        private static StoreManager _instance;
        private Dictionary<string, ProductInfo> productInfos;
        private NetResponseModel<ProductInfo[]> productList;
        public List<LocalProductInfo> localProductList;
        private bool isCompleted = false;
        private bool isRequesting = false;
        public StoreManager()
        {
            productInfos = new Dictionary<string, ProductInfo>();
            productList = null;
        }
        public static StoreManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StoreManager();
                }
                return _instance;
            }
        }
        public NetResponseModel<ProductInfo[]> ProductList
        {
            get
            {
                return productList;
            }
            set
            {
                productList = value;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return isCompleted;
            }
        }
        public void RequestProductInfos()
        {
            // A single attempt with no event: on success the new data replaces ProductList and is
            // merged into productInfos without clearing it first.
            GameBase.Instance.request(URLConfig.GetUrl("/product"), null, (response) =>
            {
                Success(response);
            }, (response) =>
            {
                Failed(response);
            }, true, "GET");
        }
        void Success(string response)
        {
            isRequesting = false;
            isCompleted = true;
            ParseJsonData(response);
        }
        void Failed(string response)
        {
        }

        public void RequestAllProductInfos()
        {
            // Returns silently while a chain is running; the earlier results are only cleared when
            // a new chain starts.
            if (isRequesting) return;
            isCompleted = false;
            productInfos.Clear();
            productList = null;
            SendRequest();
        }

        protected void SendRequest(int retryCount = 3)
        {
            if (retryCount <= 0)
            {
                Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("requestAllProductInfos", false));
                return;
            }
            // Example: SendRequest(3) sends with 2 left; failures lead to SendRequest(2) and then
            // SendRequest(1), each sending once. A third failure calls SendRequest(0), which
            // dispatches false, so there are three attempts in all.
            retryCount--;
            isRequesting = true;
            GameBase.Instance.request(URLConfig.GetUrl("/product"), null, (response) =>
            {
                SuccessCallback(response, retryCount);
            }, (response) =>
            {
                FailedCallback(response, retryCount);
            }, true, "GET");
        }

        protected void SuccessCallback(string response, int retryCount)
        {
            isRequesting = false;
            isCompleted = true;
            ParseJsonData(response);
            Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("requestAllProductInfos", true));
        }
        protected void FailedCallback(string response, int retryCount)
        {
            // When the attempts run out, isRequesting stays false, so a new RequestAllProductInfos
            // can start.
            isRequesting = false;
            SendRequest(retryCount);
        }
        protected void ParseJsonData(string json)
        {
            ProductList = JsonUtility.FromJson<NetResponseModel<ProductInfo[]>>(json);
            foreach (ProductInfo info in ProductList.data)
            {
                // When two products share a pid, the later one replaces the earlier one.
                productInfos[info.pid] = info;
            }
        }
        public ProductInfo GetProductInfo(string id)
        {
            // Returns null for an unknown id; a null id makes the Dictionary throw.
            return productInfos.ContainsKey(id) ? productInfos[id] : null;
        }
        private void GetInfosFromLocalFile()
        {
            var jsonFile = Resources.Load<TextAsset>("productInfos");
            // Going through SuccessCallback also sets IsCompleted and dispatches the success
            // event, just as a network response would.
            SuccessCallback(jsonFile.text, 0);
        }

        public void AddLocalProduct(LocalProductInfo localProductInfo)
        {
            // The list stays null until the first product is added.
            if (localProductList == null) localProductList = new List<LocalProductInfo>();
            localProductList.Add(localProductInfo);
        }
    }
}
