/*
 * Runs one cooking slot of a machine as a per-frame state machine. Init configures the slot from
 * the parent CookingMachineController's data, and SetItem places raw food. LateUpdate then moves a
 * shared timer through Raw to Cooked and, unless burning is disabled, on to Burned. Each stage
 * swaps the food sprite to data.nextFood and toggles progress bars and sounds. Taps and double
 * taps arrive through CameraController.Click and hand the food to the parent through SendItem or
 * Remove. Clear or Delete then returns the slot to Empety.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.SpecialData;
using Dalsaza.SpecialData.Sound;
using UnityEngine;
using UnityEngine.UI;
using Dalsaza.Client.Sound;
public class CookMachineItemController : MonoBehaviour, CameraController.Click
{
    /// <summary>
    /// Sound ids, cast to int when passed to SoundController.
    /// </summary>
    [Header("-> SFX")]
    public SFx foodBurned = SFx.FoodBurned;
    public SFx foodCooked = SFx.FoodCooked;
    public SFx foodCooking = SFx.FoodCooking;
    public SFx foodTap = SFx.FoodTap;

    public Animator ani;
    public bool autoSend;
    public bool autoStart;
    public int countMake = 1;
    public CookingMachineController parent;
    public float timeCook;
    public float timeBurn;
    public FoodItemController food;
    public FoodItem data;

    /// <summary>
    /// Every assignment, even of the same value, rebinds the Animator and fires the trigger named
    /// after the enum value, such as "Cooked". Animator trigger names must therefore match the
    /// state names.
    /// </summary>
    public CookingMachineController.State state
    {
        get => _state;
        set
        {
            _state = value;
            if(ani != null)
            {
                ani.Rebind();
                ani.SetTrigger(value.ToString());
            }
        }
    }

    public ProgressBarController progesCook;
    public ProgressBarController progesBurn;
    public ProgressBarController progesNotBurn;
    public Transform pos;

    /// <summary>
    /// True when the parent's burnedTime is -1. The Cooked stage then never advances and shows no
    /// burn bar.
    /// </summary>
    private bool noBurned;
    [SerializeField]
    private CookingMachineController.State _state;

    /// <summary>
    /// Seconds spent in the current stage. SetItem and the Raw-to-Cooked change reset it to zero;
    /// it is then compared with timeCook or timeBurn.
    /// </summary>
    private float time;
    private void LateUpdate()
    {
        // Once the level has ended, the slot freezes in its current stage.
        if (LevelController.end)
            return;

        Cooking();
    }

    private void OnDisable()
    {
        // Stops the cooking sound started by SetItem, so it does not outlive the disabled slot.
        SoundController.Instance.Stop(foodCooking);
    }

    private void Cooking()
    {
        // While paused, nothing advances, including auto-start of an empty slot.
        if (Time.timeScale == 0)
            return;

        time += Time.deltaTime;

        switch (state)
        {
            case CookingMachineController.State.Empety:
                // With autoStart, an empty slot pulls a pooled food object and starts cooking the
                // parent's food item on the same frame.
                if (autoStart)
                    SetItem(ObjectPoolManager.Instance.FindEmpty(GameManager.level.foodPrefab.gameObject).GetComponent<FoodItemController>(), parent.data.foodItem);
                break;
            case CookingMachineController.State.Raw:
                // Example: with timeCook 3, about 3 seconds of frames pass before the timer resets
                // and the food moves to its next form.
                if (time >= timeCook)
                {
                    time = 0;
                    state = CookingMachineController.State.Cooked;
                    SoundController.Instance.Play((int)foodCooked);
                    SoundController.Instance.Stop((int)foodCooking);

                    // The cooked form comes from the nextFood chain, so the raw FoodItem needs a
                    // nextFood that has a sprite.
                    data = data.nextFood;
                    food.UpdateData(data.sprite);
                    progesCook.Hide();
                    // Order of choice: autoSend first, then the level-wide autoDelivery when the
                    // parent allows sendDelivery. Only if neither applies does a burn or not-burn
                    // bar appear, and only when burning is enabled.
                    if(autoSend)
                    {
                        ClickDown();
                    }
                    else if (LevelController.autoDelivery && parent.sendDelivery)
                    {
                        ClickDown();
                    }
                    else if(!noBurned)
                    {
                        if (LevelController.notBurn)
                        {
                            progesNotBurn.Show();
                        }
                        else
                        {
                            progesBurn.Show();
                        }
                    }
                        
                }
                // On the transition frame time is already 0, so the hidden cook bar is set to 0.
                progesCook.SetValue(time / timeCook);
                break;
            case CookingMachineController.State.Cooked:
                // Returning instead of breaking ends the frame here; time keeps growing but is
                // never compared with timeBurn.
                if (noBurned)
                    return;

                // With the level-wide notBurn flag, the food stays Cooked indefinitely and the
                // not-burn bar is held full.
                if (LevelController.notBurn)
                {
                    progesNotBurn.SetValue(1);
                    return;
                }
                // The timer restarted at the Cooked change, so burning counts from that moment.
                // Example: timeCook 3 and timeBurn 5 burn the food about 8 seconds after SetItem.
                if (time >= timeBurn)
                {
                    // The burned form is the second nextFood step from raw, and the level's
                    // BurnFood is told about it.
                    data = data.nextFood;
                    state = CookingMachineController.State.Burned;
                    SoundController.Instance.Play((int)foodBurned);
                    GameManager.level.BurnFood();
                    food.UpdateData(data.sprite);
                    progesBurn.Hide();
                }
                progesBurn.SetValue(time / timeBurn);
                break;
            default:
                break;
        }
    }

    public void Init(CookingMachineController _parent, bool _active)
    {
        // An inactive slot gets state off and is disabled, so LateUpdate stops for it.
        if(!_active)
        {
            state = CookingMachineController.State.off;
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            state = CookingMachineController.State.Empety;
            parent = _parent;
            // Settings are copied from parent.data on every active Init, so changes to that data
            // apply at the next restart.
            autoSend = parent.data.autoSend;
            autoStart = parent.data.autoMake;
            countMake = parent.data.countMake;
            // fastCock replaces the cook time with 0.01 seconds, so food cooks after roughly one
            // frame.
            if(LevelController.fastCock)
                timeCook = 0.01f;
            else
                timeCook = parent.data.cookedTime;
            timeBurn = parent.data.burnedTime;

            // A burnedTime of -1 marks food that never burns.
            noBurned = timeBurn == -1;

            progesBurn.Hide();
            progesCook.Hide();
            progesNotBurn.Hide();
        }
    }

    internal void Reastart()
    {
        // A forced Delete hides any held food and empties the slot whatever its state.
        Delete(true);
    }

    public void SetItem(FoodItemController _food, FoodItem _data)
    {
        // The caller supplies the pooled food object. The timer restarts, and Born parents the
        // food under pos.
        data = _data;
        food = _food;
        time = 0;
        state = CookingMachineController.State.Raw;
        print($"------------->{name}_{parent.name}");
        SoundController.Instance.Play((int)foodCooking);
        food.Born(data.sprite, pos);
        progesCook.Show();
    }

    /// <summary>
    /// Without _force, only burned food is removed. Returns whether the slot was cleared; food.Hide
    /// runs only when a food object is held.
    /// </summary>
    public bool Delete(bool _force)
    {
        if ((food != null && state == CookingMachineController.State.Burned) | _force)
        {
            if (food != null)
                food.Hide();
            
            Clear();
            return true;
        }
        else
            return false;
    }

    public void Clear()
    {
        // The early return keeps repeated Clear calls from refiring the Empety animation through
        // the state setter.
        if (state == CookingMachineController.State.Empety)
            return;

        food = null;
        progesBurn.Hide();
        progesCook.Hide();
        progesNotBurn.Hide();
        state = CookingMachineController.State.Empety;
    }

    /// <summary>
    /// When _value is true this is a player tap and plays the Click trigger; calls from Cooking
    /// pass no argument. Success depends on the parent accepting countMake items at pos.
    /// </summary>
    public bool ClickDown(bool _value = false)
    {
        if (state == CookingMachineController.State.Empety)
            return false;

        if(_value)
        {
            ani.SetTrigger("Click");
        }

        if (parent.SendItem(this, countMake, pos.position))
        {
            SoundController.Instance.Play((int)foodTap);
            return true;
        }
        else
            return false;
    }

    public void ClickUp()
    {
    }

    public void DoubleClick()
    {
        // A double tap asks the parent to remove this slot's item.
        parent.Remove(this);
    }

    internal void ShowLevelUp()
    {
        // Only active slots play the unlock effect.
        if (gameObject.active)
        {
            print(name);
            EffectManager.instance.Show(Particle.Unlock, transform.position);
        }
    }
}
