/*
 * Shows one currency amount. Init sets the icon from the currency's sprite, writes the count as
 * text and activates the object, and Hide deactivates it.
 */
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemSubShowerShop : MonoBehaviour
{
    public Image icon_img;
    public RTLTextMeshPro count_txt;

    internal void Init(CurrencyManager.CurrencyNeeded _currency)
    {
        icon_img.sprite = _currency.GetSprite;
        count_txt.text = _currency.count.ToString();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
