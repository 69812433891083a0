/*
 * Editor-created asset with an auto flag, one food item and a time that defaults to five.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MakerMachine_", menuName = "Data/MakerMachine", order = 1)]
public class MakerMachineData : ScriptableObject
{
    public bool auto;
    public FoodItem food;
    public float time = 5f;
}
