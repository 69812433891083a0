/*
 * Exchanges one currency amount for another on a button press. Start wires the button and fills
 * both item displays, and OnValidate refreshes them whenever inspector values change in the
 * editor. Convert spends currencyNeeded and grants currencyReward only when the balance covers the
 * cost; on a shortage the check opens the currency's purchase message instead.
 */
using Dalsaza.Tool;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{

    public class CurrencyConvertorController : MonoBehaviour
    {
        public Button convert_Btn;

        public ItemSubShowerShop neededItem;
        public ItemSubShowerShop rewardItem;

        public CurrencyManager.CurrencyNeeded currencyNeeded;
        public CurrencyManager.CurrencyNeeded currencyReward;

        private void Start()
        {
            if (convert_Btn != null)
            {
                convert_Btn.onClick.RemoveAllListeners();
                convert_Btn.onClick.AddListener(Convert);
            }
            neededItem.Init(currencyNeeded);
            rewardItem.Init(currencyReward);
        }

        public void Convert()
        {
            if (CurrencyManager.Instance.ChekCount(currencyNeeded))
            {
                CurrencyManager.Instance.UseCurrency(currencyNeeded, "Convert", "");
                CurrencyManager.Instance.AddCurrency(currencyReward, "Convert", "");
            }
        }

        private void OnValidate()
        {
            neededItem.Init(currencyNeeded);
            rewardItem.Init(currencyReward);
        }
    }
}
