/*
 * Holds a row of PlaceController plates where items are collected into an order and then passed
 * on. ReciveItem tries the plates in index order and puts the item on the first plate whose next
 * slot accepts it. ChekDelivery hands a plate's contents either to another Model.Machin or to the
 * buyer, and SendTrash empties a plate. The number of active plates comes from the first value of
 * the current level data. PlayerPrefs keeps that count so that newly unlocked plates can show an
 * effect.
 */
using UnityEngine;

public class DeliveryController : MonoBehaviour, Model.Machin
{
    /// <summary>
    /// Expected content of each plate slot, by position. When force is set, that exact food is
    /// required at that slot.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public FoodItem food;
        public bool force;
    }

    public DeliveryData data;
    public Item[] items;
    public PlaceController[] places;

    /// <summary>
    /// Number of places, cached by Init.
    /// </summary>
    private int length;
    /// <summary>
    /// Plate chosen by SendTrash for the SendItem call that follows.
    /// </summary>
    private PlaceController select;

    [Header("-> Send Other Delivery")]
    public bool sendOtherDelivery;
    [SerializeField]
    private GameObject _nextMachine;
    public Model.Machin nextMachine;

    public void Restart()
    {
        // Init must run first because it sets length. nextMachine is resolved only after the
        // plates restart.
        Init();
        for (int i = 0; i < length; i++)
            places[i].Restart();

        if (sendOtherDelivery)
            nextMachine = _nextMachine.GetComponent<Model.Machin>();
    }

    private void Init()
    {
        length = places.Length;
        for (int i = 0; i < length; i++)
            places[i].Init(this, i < data.level.nowLevel.values[0].value);
    }

    public bool ReciveItem(FoodItemController _food, FoodItem _data)
    {
        if (LevelController.end)
            return false;

        bool ok = false;
        // The first accepting plate wins, and the loop then stops, so OnLock runs once per
        // accepted item.
        for (int i = 0; i < length && !ok; i++)
            if (ChekAddFood(places[i], _food, _data))
            {
                ok = true;
                data.level.OnLock();
            }

        return ok;
    }

    private bool ChekAddFood(PlaceController _place, FoodItemController _food, FoodItem _data)
    {
        if (!_place.active)
            return false;

        // The next slot index is the plate's current food count. A full plate, or one with every
        // items entry used, refuses more.
        if (_place.capecity == _place.food.Count || items.Length == _place.food.Count)
            return false;

        // Example: with two foods on the plate, items[2] decides; if it is forced, only
        // items[2].food fits.
        if (items[_place.food.Count].force && items[_place.food.Count].food != _data)
            return false;

        // Duplicates are refused, as is any food that appears in the new item's anitFood list.
        if (_place.food.Contains(_data))
            return false;

        for (int i = 0, l = _data.anitFood.Length; i < l; i++)
        if (_place.food.Contains(_data.anitFood[i]))
        {
            return false;
        }

        if (_place)
            _place.AddFood(_food, _data);

        // Every accepted item can trigger auto delivery across all plates.
        AutoDelivery();
        return true;
    }

    internal bool ChekDelivery(PlaceController _place)
    {
        if (_place.food.Count == 0)
            return false;

        if (sendOtherDelivery)
        {
            // When forwarding, only the first food on the plate is passed on. The buyer check
            // instead uses the sprite shown by foodShower.
            if (nextMachine.ReciveItem(_place.foodShower, _place.food[0]))
            {
                _place.Clear();
                return true;
            }
        }
        else
        {
            if  (GameManager.level.buyer.ChekDelivery(_place.foodShower.sr.sprite, transform.position))
            {
                _place.Clear();
                return true;
            }
        }

        return false;
    }

    public void SendTrash(PlaceController _place)
    {
        // SendItem reads select, so it must be set first. Trash is reported to the level only when
        // the plate held something.
        select = _place;
        if (SendItem(1, Vector3.zero))
            GameManager.level.SendTrash();
    }
    public bool SendItem(int _count, Vector3 _pos)
    {
        if (select.food.Count != 0)
        {
            select.Clear();
            return true;
        }
        return false;
    }



    public void AutoDelivery()
    {
        if (!LevelController.autoDelivery)
            return;

        // Taps every plate, not only the one just filled.
        for (int i = 0; i < length; i++)
        {
            places[i].ClickDown();
        }
    }

    internal void ShowLevelUp()
    {
        // The stored count defaults to the first level's plate count. Places at or beyond it get
        // ShowLevelUp, and then the current count is saved. Example: stored 2 with four places
        // calls it for places 2 and 3.
        int count = PlayerPrefs.GetInt($"Count_{name}", (int)data.level.levels[0].values[0].value);

        for (int i = 0; i < places.Length; i++)
        {
            if(i >= count)
            {
                places[i].ShowLevelUp();
            }
        }

        PlayerPrefs.SetInt($"Count_{name}", (int)data.level.nowLevel.values[0].value);
    }
}
