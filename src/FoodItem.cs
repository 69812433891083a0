using UnityEngine;

/// <summary>
/// One food in one stage: nextFood is its next stage (raw, cooked, burned), anitFood the foods it
/// may not share a plate with, level its upgrade (values[0] is its price share).
/// </summary>
[CreateAssetMenu(fileName = "FoodItem_", menuName = "Data/FoodItem", order = 1)]
public class FoodItem : ScriptableObject
{
    public Sprite sprite;
    public FoodItem nextFood;
    public FoodItem[] anitFood = new FoodItem[0];

    [Header("-> Upgrade")]
    public Dalsaza.Tool.Upgrade.UpgradeData level;
}
