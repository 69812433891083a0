/*
 * Asset listing the food items that make up a food, with its sprite; Init must run before
 * ExistFood, because it caches the array length and recomputes the price.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[CreateAssetMenu(fileName = "Food_", menuName = "Data/Food", order = 1)]
public class FoodData : ScriptableObject
{
    public ObscuredInt price = 10;
    public Sprite sprite;
    public FoodItem[] food;
    [HideInInspector] public int length;

    public void Init()
    {
        length = food.Length;
        price = 0;
        for (int i = 0; i < length; i++)
        {
            // Each item adds the first value of its current level, truncated to int.
            price += (int)food[i].level.nowLevel.values[0].value;
        }
    }

    internal bool ExistFood(FoodItem _food)
    {
        for (int i = 0; i < length; i++)
        {
            // Items are matched by asset name, not by reference.
            if (food[i].name == _food.name) return true;
        }
        return false;
    }
}
