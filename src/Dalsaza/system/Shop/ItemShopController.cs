/*
 * Binds one shop entry to its card (icon, reward slots, price label and best-seller badge), with
 * the buy button forwarding the entry to ShopManager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Helper.Singleton;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using static Dalsaza.system.Shop.ShopManager.Item;
namespace Dalsaza.system.Shop
{
    public class ItemShopController : MonoBehaviour
    {
        public Button buyBtn;
        public RTLTextMeshPro priceTxt;
        public ItemSubShowerShop[] countRewardTxt;
        public Image icon;
        public GameObject bestselling;
        public Shop.ShopManager.Item item;
        internal void Init(Shop.ShopManager.Item _item)
        {
            item = _item;
            icon.sprite = _item.icon;
            icon.SetNativeSize();
            int length = _item.reward.Length;
            int i = 0;
            // Fills the first reward.Length slots and hides the rest. With three slots and two
            // rewards, slots 0 and 1 show rewards and slot 2 is hidden; rewards beyond the slot
            // count are not displayed.
            for (; i < countRewardTxt.Length; i++)
            {
                if (i < length)
                {
                    countRewardTxt[i].Init(_item.reward[i]);
                }
                else
                {
                    countRewardTxt[i].Hide();
                }


            }
            priceTxt.text = _item.price + " تومان ";
            // Clearing listeners first keeps repeated Init calls from stacking several Buy
            // handlers.
            buyBtn.onClick.RemoveAllListeners();
            buyBtn.onClick.AddListener(Buy);
            bestselling.SetActive(_item.Bestselling);
        }

        public void Buy()
        {
            ShopManager.Instance.Purchuse(item);
        }
    }
}
