/*
 * Runs the in-app shop: it fills the item cards, opens a Poolakey payment connection when the shop
 * is shown, and grants rewards once a purchase is consumed. Purchuse starts a purchase keyed by
 * the item's name and remembers the item. The completion callback consumes the purchase token, and
 * the consume callback logs a business event and adds each reward through CurrencyManager. In test
 * mode the payment flow is skipped and rewards are granted at once. Show must run before a real
 * purchase, since it is what creates payment.
 */
using Bazaar.Data;
using Bazaar.Poolakey;
using Bazaar.Poolakey.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalsaza.system.Shop
{
    public class ShopManager : Singleton<ShopManager>
    {
        [SerializeField]
        private StoreType storeType;
        private const string key = "YOUR_STORE_RSA_PUBLIC_KEY";
        private bool initMyket;
        public Item[] items;
        public Animator shopPanel;
        public void Init()
        {
            for (int i = 0; i < items.Length; i++)
                items[i].Init();
        }

        private Payment payment;
        public void Start()
        {

            // Logs the configured store type as a design event only once per install, guarded by a
            // PlayerPrefs flag.
            if (!PlayerPrefs.HasKey("MarketLog"))
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(storeType.ToString());
                PlayerPrefs.SetInt("MarketLog", 1);
            }
            Init();
        }
        private void Awake()
        {
            base.Awake();

        }
        public void Show()
        {
            shopPanel.SetTrigger("Shop");

            // A new Payment is created and connected on every Show; OnApplicationQuit disconnects
            // the most recent one.
            PaymentConfiguration paymentConfiguration = new PaymentConfiguration(SecurityCheck.Enable("YOUR_BAZAAR_RSA_PUBLIC_KEY"));
            payment = new Payment(paymentConfiguration);
            payment.Connect(OnPaymentConnect);
        }

        private void OnApplicationQuit()
        {
            if (payment != null)
                payment.Disconnect();
        }

        private void OnPaymentConnect(Result<bool> result)
        {
        }
        private void OnReceiveSkuDetails(Result<List<SKUDetails>> result)
        {
            Debug.Log(result.message + ", " + result.stackTrace);
            if (result.status == Status.Success)
            {
                foreach (SKUDetails skuDetail in result.data)
                {
                    Debug.Log(skuDetail.ToString());
                }
            }
        }
        private void OnPuschaseStart(Result<PurchaseInfo> result)
        {
        }
        private void OnPuschaseComplete(Result<PurchaseInfo> result)
        {
            if (result.status == Status.Success)
            {
                Debug.Log(result.data.ToString());
                // Consuming the token completes the purchase with the store; rewards are granted
                // only in OnConsumeComlete.
                payment.Consume(result.data.purchaseToken, OnConsumeComlete);
            }
        }
        private void OnConsumeComlete(Result<bool> result)
        {
            if (result.status == Status.Success)
            {
                // Price is truncated to an int for analytics, so 4.99 is reported as 4. The item
                // remembered by Purchuse supplies the price, name and rewards.
                GameAnalyticsSDK.GameAnalytics.NewBusinessEvent("USD", (int)item.price, "Gem Pack", item.name, "Game Play");
                AddReward(item, "Shop", "");
            }
            print("-------------------------");
            print(result);
        }
        public void Hide()
        {
            // Rebind returns the animator to its default state, undoing the state reached through
            // the Shop trigger.
            shopPanel.Rebind();

        }
        [Serializable]
        public class Item
        {
            public string name;
            public Sprite icon;
            public ObscuredFloat price;
            public CurrencyManager.CurrencyNeeded[] reward;
            public ItemShopController item;

            public bool Bestselling;
            public void Init()
            {
                item.Init(this);
            }

        }

        public void Purchuse(Item _item)
        {
            if (GameManager.Test)
            {
                AddReward(_item, "", "");
                return;
            }
            payment.Purchase(_item.name, SKUDetails.Type.inApp, OnPuschaseStart, OnPuschaseComplete, "PAYLOAD");
            item = _item;
        }
        /// <summary>
        /// Adds every reward of the item through CurrencyManager, passing the given category and
        /// item labels along.
        /// </summary>
        public void AddReward(Item _rewards, string _category, string _item)
        {
            for (int i = 0; i < _rewards.reward.Length; i++)
                CurrencyManager.Instance.AddCurrency(_rewards.reward[i], _category, _item);
        }
        private Item item;
        private enum StoreType
        {
            CafeBazaar,
            Myket,
            PlayStore
        }
    }
}
