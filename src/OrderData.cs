/*
 * Editor-created asset holding an order's array of food items.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Order_", menuName = "Data/Order", order = 1)]
public class OrderData : ScriptableObject
{
    public FoodItem[] foods;
}
