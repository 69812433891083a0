using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Paid second chance: pauses the game and offers to go on for a price.
/// </summary>
public class AnotherChance : MonoBehaviour
{
    public GameObject panel;
    public RTLTextMeshPro title_txt, price_txt, balance_txt;
    public Image currency_img;
    public Button accept_btn, decline_btn;

    /// <summary>
    /// Accept spends the price and goes on; a shortfall leaves the panel open and the currency
    /// shows its buy prompt. Decline hides the panel and runs _decline.
    /// </summary>
    public void Show(ExtraChanceData _data, UnityAction _accept, UnityAction _decline)
    {
        Time.timeScale = 0;
        panel.SetActive(true);
        title_txt.text = _data.title;
        price_txt.text = _data.price.count.ToString();
        balance_txt.text = CurrencyManager.Instance.CountCurrency(_data.type).ToString();
        currency_img.sprite = _data.type.GetSprite;

        accept_btn.onClick.RemoveAllListeners();
        accept_btn.onClick.AddListener(() =>
        {
            if (_data.price.Use("ExtraChance", _data.name))
            {
                Hide();
                _accept();
            }
        });
        decline_btn.onClick.RemoveAllListeners();
        decline_btn.onClick.AddListener(() =>
        {
            Hide();
            _decline();
        });
    }

    public void Hide()
    {
        panel.SetActive(false);
        Time.timeScale = 1;
    }
}
