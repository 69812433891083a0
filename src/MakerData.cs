/*
 * Editor-created asset holding a single food item reference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Maker_", menuName = "Data/Maker", order = 1)]
public class MakerData : ScriptableObject
{
    public FoodItem food;
}
