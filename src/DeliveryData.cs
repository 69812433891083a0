/*
 * Editor-created asset whose only data is an upgrade record.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Delivery_", menuName = "Data/Delivery", order = 1)]
public class DeliveryData : ScriptableObject
{
    [Header("-> Upgrade")]
    public Dalsaza.Tool.Upgrade.UpgradeData level;

    private void OnValidate()
    {
        if (level != null)
        {
            // On each inspector edit the record is renamed with a 02_ prefix.
            level.SetName("02_" + name);
        }
    }
}
