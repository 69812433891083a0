/*
 * Editor-created asset holding one cooking machine's settings: auto flags, batch count, food item,
 * cooked and burned times, and an upgrade record.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Machine_", menuName = "Data/Machine", order = 1)]
public class CookingMachineData : ScriptableObject
{
    public bool autoSend, autoMake;
    public int countMake = 1;

    public FoodItem foodItem;

    [Header("-> Upgrade")]
    public Dalsaza.Tool.Upgrade.UpgradeData level;

    public float cookedTime = 4, burnedTime = 10;

    private void OnValidate()
    {
        if (level != null)
        {
            // Runs on each inspector edit, naming the upgrade record 03_ plus this asset's name.
            level.SetName("03_" + name);
        }
    }
}
