using UnityEngine;

/// <summary>
/// One level: how it runs out (time or guests), how it is won, its waves of customers and its
/// rules.
/// </summary>
[CreateAssetMenu(fileName = "Level_", menuName = "Data/Level", order = 1)]
public class LevelData : ScriptableObject
{
    public enum TypeLevel
    {
        Time,
        Buyer
    }

    public enum TypeWin
    {
        Coin,
        Dish,
        Consent
    }

    [System.Serializable]
    public class Customer
    {
        public float delay;
        public FoodData[] foods;
    }

    [Header("-> Type")]
    public TypeLevel type;
    /// <summary>
    /// Seconds for a Time level, number of guests for a Buyer level.
    /// </summary>
    public float valueType;

    [Header("-> Wining")]
    public TypeWin typeWining;
    public int valueWining;

    [Header("-> Customers")]
    public Customer[] customers;
    public int maximumBuyersAvailable = 3;
    public float waitingTime = 20, holdTime = 5, extraTimeReciveFood = 3;

    [Header("-> Rules")]
    public bool NotBurn;
    public bool DontTrash;
    public bool NotLosingCustomers;

    /// <summary>
    /// Sets up every dish of the customers; ExistFood needs it first.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < customers.Length; i++)
            for (int j = 0; j < customers[i].foods.Length; j++)
                customers[i].foods[j].Init();
    }

    public bool ExistFood(FoodItem _food)
    {
        for (int i = 0; i < customers.Length; i++)
            for (int j = 0; j < customers[i].foods.Length; j++)
                if (customers[i].foods[j].ExistFood(_food))
                    return true;
        return false;
    }
}
