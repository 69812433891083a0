/*
 * Holds a video button plus a minimum and a maximum reward setting, and defines no behaviour of
 * its own.
 */
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.UI;

public class AdsShower : MonoBehaviour
{
    public Button showVideo_btn;
    public CurrencyManager.CurrencyNeeded minReward;
    public CurrencyManager.CurrencyNeeded maxReward;
    bool reward;
}
