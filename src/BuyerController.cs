/*
 * Runs one pooled customer through a per-frame state machine. Born resets it, fills the order
 * slots from the given foods and walks it to a seat, where a patience timer runs while it waits.
 * If the timer runs out it turns angry and leaves; if every order is delivered first it turns
 * happy and leaves. ChekDelivery matches a delivered sprite by name, adds the price to money and
 * starts a flying-food animation whose callback, ShowDelivery, counts the order down. GoEnd
 * reports the finish to the buyer manager and walks to the exit, and End hides the object there.
 * Hold refills the patience timer and freezes it for holdTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Rendering;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.SpecialData;
using Dalsaza.SpecialData.Sound;
using Dalsaza.Sorting;

public class BuyerController : MonoBehaviour, ObjectPoolInterface
{
    /// <summary>
    /// Current phase; UpdateBuyer switches on it every LateUpdate while the level has not ended.
    /// </summary>
    public State state;
    public Order[] orders;
    public Sorting sorting;
    /// <summary>
    /// Orders still not shown as delivered. Born sets it to _food.Length, ShowDelivery decrements
    /// it, and reaching zero triggers SuccecOrder.
    /// </summary>
    public int countOrder;
    public float speed = 3f;

    /// <summary>
    /// Seat this customer walks to. BuyerManager hides the seat while it is taken, and GoEnd shows
    /// it again to free it.
    /// </summary>
    public Transform target1;
    /// <summary>
    /// Exit point: the start position with x mirrored and z set to 0, so a start of (10, 2) leaves
    /// toward (-10, 2, 0).
    /// </summary>
    public Vector3 target2;

    public GameObject orderShower;

    /// <summary>
    /// Seconds elapsed in the current timed phase: patience used in WaitForFood, or the delay
    /// before leaving in Angry and Happy. BuyerManager orders customers by this value.
    /// </summary>
    public float time;
    public float fullTime;
    public float holdTime;
    public float extraTimeReciveFood;
    /// <summary>
    /// Seconds spent in the hold state, compared against holdTime.
    /// </summary>
    public float holdcash;
    public ProgressBarController progress;
    public Animator animation;
    /// <summary>
    /// Coins earned from delivered orders, paid out only in SuccecOrder.
    /// </summary>
    private ObscuredInt money;
    private bool angry;
    private bool happy;

    public SortingGroup order;

    [Header("-> Order")]
    public Animator aniOrder;

    [Header("-> Consent")]
    public GameObject consents_01;
    public GameObject consents_02;


    public enum State
    {
        Idle,
        GoTarget,
        WaitForFood,
        GoEnd,
        hold,
        Angry,
        Happy,
        Nothing
    }
    /// <summary>
    /// One order slot. delivery is true while the food is still wanted, and sr shows the food
    /// sprite that deliveries are matched against by name.
    /// </summary>
    [System.Serializable]
    public class Order
    {
        public bool delivery;
        public SpriteRenderer sr;
        public FoodData food;

        public void State(bool _value)
        {
            sr.gameObject.SetActive(_value);
        }
    }




    /// <summary>
    /// Once LevelController.end is set, the animator is disabled to freeze the pose and the state
    /// machine stops advancing.
    /// </summary>
    private void LateUpdate()
    {
        if (!LevelController.end)
            UpdateBuyer();
        else
            animation.enabled = false;
    }

    /// <summary>
    /// Expects _food.Length to be no larger than orders.Length. Every slot is cleared and hidden
    /// first, and only the first countOrder slots are filled and shown.
    /// </summary>
    public void Born(FoodData[] _food, Vector3 _startPos, Transform _target, float _time, float _holdTime, float _extraTimeReciveFood)
    {
        // Drawn behind while walking; raised to 5 on reaching the seat.
        order.sortingOrder = -5;
        angry = happy = false;
        animation.enabled = true;
        time = money = 0;
        fullTime = _time;
        holdTime = _holdTime;
        extraTimeReciveFood = _extraTimeReciveFood;
        if (GameManager.level.data.typeWining == LevelData.TypeWin.Consent)
        {
            consents_01.SetActive(true);
            consents_02.SetActive(true);
        }
        else
        {
            consents_01.SetActive(false);
            consents_02.SetActive(false);
        }
        for (int a = 0; a < orders.Length; a++)
        {
            orders[a].delivery = false;
            orders[a].State(false);
        }
        countOrder = _food.Length;
        for (int a = 0; a < countOrder; a++)
        {
            orders[a].sr.sprite = _food[a].sprite;

            orders[a].food = _food[a];

            orders[a].delivery = true;
            orders[a].State(true);
        }


        state = State.GoTarget;

        // Rebind resets the animator before Walk starts, so a reused pooled customer does not keep
        // its previous pose.
        animation.Rebind();
        animation.Play("Walk");
        gameObject.SetActive(true);
        transform.localPosition = _startPos;
        target1 = _target;
        _startPos.x = -_startPos.x;
        target2 = _startPos;
        target2.z = 0;

        // Faces the seat by flipping the x scale.
        SetArrow(target1.localPosition);
        sorting.Sort();
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// EndOrder runs as the customer starts walking away, so the manager frees its slot before the
    /// exit is reached.
    /// </summary>
    public void GoEnd()
    {
        order.sortingOrder = -5;
        SetArrow(target2);
        target1.gameObject.SetActive(true);
        state = State.GoEnd;
        aniOrder.SetBool("Show", false);
        EndOrder();

        if (angry)
            animation.Play("AngryWalk");
        else if (happy)
            animation.Play("HappyWalk");
        else
            animation.Play("Walk");
    }

    /// <summary>
    /// consents_01 pays only if it is still shown, and UpdateBuyer hides it once patience drops
    /// below half. A fast delivery therefore earns two consents and a slow one earns one. The Happy
    /// state then waits 1.5 seconds before GoEnd.
    /// </summary>
    public void SuccecOrder()
    {
        GameManager.level.AddCoin(money, transform.position);
        if (consents_01.activeSelf)
        {
            GameManager.level.AddConsent(1, consents_01.transform.position);
            consents_01.SetActive(false);
        }
        GameManager.level.AddConsent(1, consents_02.transform.position);
        consents_02.SetActive(false);

        animation.Play("Happy");
        happy = true;
        state = State.Happy;
        time = 0;
        aniOrder.SetBool("Show", false);
        EffectManager.instance.Show(Particle.Coin, orderShower.transform.position);
    }

    public void FailedOrder()
    {
        GameManager.level.LosingBuyer();
        GoEnd();
    }

    public void EndOrder()
    {
        GameManager.level.buyer.FinishBuyer(this);
    }

    public void End()
    {
        GameManager.level.buyer.ChekEndGame();
        Hide();
    }





    /// <summary>
    /// Timed phases check the limit before adding deltaTime, so a phase ends on the first frame
    /// after time has passed the limit.
    /// </summary>
    private void UpdateBuyer()
    {
        switch (state)
        {
            case State.Idle:

                break;
            case State.GoTarget:
                // MoveTowards lands exactly on the target, so the equality test below does succeed
                // on arrival.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target1.localPosition, speed * Time.deltaTime);
                if (transform.localPosition == target1.localPosition)
                {
                    // At the seat, z is set to -1 and the customer snaps onto it.
                    target1.localPosition = new Vector3(target1.localPosition.x, target1.localPosition.y, -1);
                    transform.localPosition = target1.localPosition;
                    state = State.WaitForFood;
                    aniOrder.SetBool("Show", true);
                    SetArrow(true);
                    animation.Play("Idle");
                    order.sortingOrder = 5;
                    // Queues the level's auto-delivery check one second after the customer sits
                    // down.
                    GameManager.Instance.StartCoroutine(GameManager.level.DelayAutoDelivery(1f));
                }
                break;
            case State.WaitForFood:
                if (time > fullTime)
                {
                    state = State.Angry;
                    animation.Play("Angry");
                    time = 0;
                    angry = true;
                }
                time += Time.deltaTime;
                // The bar shows the fraction of patience left. For example, with fullTime 20 and
                // time 12 it reads 0.4, which is below 0.5, so consents_01 is hidden.
                progress.SetValue(1f - time / fullTime);
                if (1f - time / fullTime < 0.5f && consents_01.activeSelf)
                    consents_01.SetActive(false);
                break;
            case State.GoEnd:
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target2, speed * Time.deltaTime);
                if (transform.localPosition == target2)
                    End();
                break;
            // time is 0 throughout, so the bar stays full. Once holdcash passes holdTime, waiting
            // resumes with a fresh timer.
            case State.hold:
                if (holdcash > holdTime)
                {
                    state = State.WaitForFood;
                    time = 0;
                }
                holdcash += Time.deltaTime;
                progress.SetValue(1f - time / fullTime);
                break;
            case State.Angry:
                if (time > 2f)
                {
                    FailedOrder();
                }
                time += Time.deltaTime;
                break;
            case State.Happy:
                if (time > 1.5)
                {
                    GoEnd();
                }
                time += Time.deltaTime;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Accepted only while the customer is waiting. The first still-wanted slot with the same
    /// sprite name takes the food, and its price counts double when doubleCoin is set.
    /// </summary>
    public bool ChekDelivery(Sprite _foodSprite, Vector3 _pos)
    {
        if (state != State.WaitForFood)
            return false;

        for (int a = 0; a < orders.Length; a++)
        {
            if (orders[a].delivery && _foodSprite.name == orders[a].sr.sprite.name)
            {
                // The slot is marked as taken at once, so an identical second dish goes to another
                // slot. Hiding and counting happen later, in the animation callback.
                orders[a].delivery = false;
                money += orders[a].food.price * (LevelController.doubleCoin ? 2 : 1);
                // Copy of the slot index for the callback to use.
                int cash = a;
                GameManager.level.Born(Camera.main.WorldToScreenPoint(_pos), Camera.main.WorldToScreenPoint(orders[a].sr.transform.position), 1, _foodSprite, () =>
                 {
                     ShowDelivery(cash);
                     GameManager.level.combo.Add(orders[a].sr.transform.position);
                 });
                // A delivery buys back patience, clamped to 0..100; for example, time 8 with
                // extraTimeReciveFood 5 becomes 3.
                time = System.Math.Clamp( time - extraTimeReciveFood, 0,100);
                
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called when the flying food lands. It hides the slot, adds one dish, re-sorts and completes
    /// the order on the last one.
    /// </summary>
    public void ShowDelivery(int _index)
    {
        orders[_index].State(false);
        GameManager.level.AddDishes(1, orders[_index].sr.transform.position);
        countOrder--;
        sorting.Sort();
        if (countOrder == 0)
            SuccecOrder();
    }

    private void SetArrow(Vector3 _target)
    {
        SetArrow(_target.x > transform.localPosition.x);
    }

    private void SetArrow(bool _rigth)
    {
        // Scale x 1 faces right and -1 faces left.
        transform.localScale = new Vector3(_rigth ? 1 : -1, 1);
    }

    /// <summary>
    /// Does nothing unless the customer is waiting for food.
    /// </summary>
    internal void Hold()
    {
        if (state != State.WaitForFood)
            return;
        holdcash = time = 0;
        state = State.hold;
    }
}
