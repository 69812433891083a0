/*
 * Runs one cooking machine in a chain. Init shows the machine only if the level uses its product,
 * unlocks its level data, reads the cook time and the usable slot count from the current level
 * values, and links the next machine. ReciveItem puts arriving food in the first free, active
 * slot. When a slot is Cooked, SendItem either offers the food to customers or passes copies to
 * the next machine, clearing the slot on success.
 */
using UnityEngine;

public class CookingMachineController : MonoBehaviour, Model.Machin
{
    public bool sendDelivery;
    public CookingMachineData data;
    [SerializeField]
    private GameObject _nextMachine;
    /// <summary>
    /// Linked from _nextMachine in Init, and only when this is not a delivery machine.
    /// </summary>
    public Model.Machin nextMachine;
    public CookMachineItemController[] places;
    private CookMachineItemController cash;
    public enum State
    {
        off,
        Empety,
        Raw,
        Cooked,
        Burned,
    }

    public void Restart()
    {
        Init();
        for (int a = 0, i = places.Length; a < i; a++)
            places[a].Reastart();
    }

    public void Init()
    {
        // The machine exists only if the level contains the food it produces.
        bool pass = GameManager.level.data.ExistFood(data.foodItem.nextFood);

        print(name + " ___ " + pass);
        if (!pass)
        {
            gameObject.SetActive(false);
            return;
        }
        else
            gameObject.SetActive(true);
        data.level.OnLock();
        if (data.autoMake)
            data.foodItem.nextFood.level.OnLock();
        // values[1] of the current level is the cook time and values[0] is the number of usable
        // slots.
        data.cookedTime = data.level.nowLevel.values[1].value;
        for (int a = 0; a < places.Length; a++)
        {
            // With values[0] at 2, slots 0 and 1 are enabled and the rest are locked.
            places[a].Init(this, a < data.level.nowLevel.values[0].value);
        }
        if (!sendDelivery)
        {
            nextMachine = _nextMachine.GetComponent<Model.Machin>();
        }
    }

    /// <summary>
    /// Reads the slot count last shown, stored under "Count_" plus the object name and defaulting
    /// to the first level's count. Every slot at or above that index plays the level-up effect,
    /// then the current count is saved. For example, a stored 2 with a current 3 animates slot 2
    /// and the slots above it.
    /// </summary>
    public void ShowLevelUp()
    {
        int count = PlayerPrefs.GetInt("Count_" + name, (int)data.level.levels[0].values[0].value);
        for (int a = 0; a < places.Length; a++)
        {
            if (a >= count)
                places[a].ShowLevelUp();
        }
        PlayerPrefs.SetInt("Count_" + name, (int)data.level.nowLevel.values[0].value);
    }

    /// <summary>
    /// Stores the slot in cash for the two-argument overload to read.
    /// </summary>
    public bool SendItem(CookMachineItemController _place, int _count, Vector3 _pos)
    {
        cash = _place;
        return SendItem(_count, _pos);
    }

    public bool ReciveItem(FoodItemController _food, FoodItem _item)
    {
        // A locked slot is inactive, though Restart leaves it Empety.
        for (int a = 0; a < places.Length; a++)
            if (places[a].state == State.Empety && places[a].gameObject.activeSelf)
            {
                places[a].SetItem(_food, _item);
                return true;
            }
        return false;
    }

    /// <summary>
    /// Returns true only for a successful customer delivery; handing food to the next machine
    /// returns false even when it is accepted.
    /// </summary>
    public bool SendItem(int _count, Vector3 _pos)
    {
        if (cash.state == State.Cooked)
        {
            if (sendDelivery)
            {
                // Customers are tried longest-waiting first; the slot is cleared only if one of
                // them takes the food.
                if (GameManager.level.buyer.ChekDelivery(cash.food.sr.sprite, _pos))
                {
                    cash.food.Hide();
                    cash.Clear();
                    return true;
                }
                else
                    return false;
            }
            else
            {
                bool reciv = false;
                // Offers the item _count times, each with a fresh pooled food, and may fill several
                // slots on the next machine. It is cleared here if any were accepted.
                for (int a = 0; a < _count; a++)
                {
                    if (nextMachine.ReciveItem(ObjectPoolManager.Instance.FindEmpty(GameManager.level.foodPrefab.gameObject).GetComponent<FoodItemController>(), cash.data))
                        reciv = true;
                }
                if (cash)
                {
                    if (reciv)
                    {
                        cash.food.Hide();
                        cash.Clear();
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Trash is counted only when Delete reports that it removed something.
    /// </summary>
    internal void Remove(CookMachineItemController _place)
    {
        if(_place.Delete(false))
            GameManager.level.SendTrash();
    }

    /// <summary>
    /// Presses every slot on a delivery machine when auto delivery is enabled.
    /// </summary>
    public void AutoDelivery()
    {
        if (!sendDelivery)
            return;
        if (!LevelController.autoDelivery)
            return;
        for (int a = 0, i = places.Length; a < i; a++)
        {
            places[a].ClickDown(false);
        }
    }
}
