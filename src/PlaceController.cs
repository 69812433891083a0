using System.Collections.Generic;
using Dalsaza.SpecialData;
using UnityEngine;

/// <summary>
/// One plate of a DeliveryController: holds the foods put on it and shows the dish they make. A
/// tap serves it, a double tap throws it away.
/// </summary>
public class PlaceController : MonoBehaviour, CameraController.Click
{
    public bool active;
    public int capecity = 3;
    public List<FoodItem> food = new List<FoodItem>();
    public FoodItemController foodShower;
    private DeliveryController parent;

    public void Init(DeliveryController _parent, bool _active)
    {
        parent = _parent;
        active = _active;
        gameObject.SetActive(_active);
    }

    public void Restart()
    {
        Clear();
    }

    /// <summary>
    /// The incoming object is hidden by its sender; the plate shows the combined dish on its own
    /// foodShower.
    /// </summary>
    public void AddFood(FoodItemController _food, FoodItem _data)
    {
        food.Add(_data);
        foodShower.gameObject.SetActive(true);
        foodShower.UpdateData(GameManager.level.GetSprite(food));
    }

    public void Clear()
    {
        food.Clear();
        foodShower.Hide();
    }

    public void ShowLevelUp()
    {
        if (active)
            EffectManager.instance.Show(Particle.Unlock, transform.position);
    }

    public bool ClickDown(bool _click = false)
    {
        return parent.ChekDelivery(this);
    }

    public void ClickUp()
    {
    }

    public void DoubleClick()
    {
        parent.SendTrash(this);
    }
}
