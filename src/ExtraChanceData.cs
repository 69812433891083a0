/*
 * Editor-created asset describing an extra-chance offer: a title edited in a two-to-three-line
 * box, a currency type and a price.
 */
using Dalsaza.system.Currency;
using UnityEngine;

[CreateAssetMenu(fileName = "AnotherChance_", menuName = "Data/Chance", order = 1)]
public class ExtraChanceData : ScriptableObject
{
    [TextArea(2,3)]
    public string title;
    public CurrencyManager.CurrencyName type;
    public CurrencyManager.CurrencyNeeded price;
}
