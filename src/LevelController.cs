/*
 * Runs one level session. Init wires up the pool, buyers, HUD, item shower and map travel. Show
 * loads the selected level data and restarts every delivery, machine and maker, and FixedUpdate
 * counts down levels with a time limit. Progress arrives through AddDishes, AddConsent, AddCoin
 * and AddCoinCombo; the counter matching the win type is animated to the HUD before it is added.
 * EndLevel checks that counter against valueWining and either wins or offers an extra chance. The
 * static end flag, set by Win or Gameover, stops shared updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Client.Sound;
using Dalsaza.system.Currency;
using Dalsaza.SpecialData.Sound;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    [System.Serializable]
    public class Map
    {
        public string name;
        public string title;
        public MapItemShower shower;
        public CurrencyManager.CurrencyNeeded needKey;
        public Sprite map;
        /// <summary>
        /// Travel needs enough keys. value shows progress, for example "3/5".
        /// </summary>
        public bool allow => needKey.count <= CurrencyManager.Instance.data.currencies[(int)Dalsaza.SpecialData.NameCurrency.Key].sum;
        public string value => $"{CurrencyManager.Instance.data.currencies[(int)Dalsaza.SpecialData.NameCurrency.Key].sum.ToString()}/{needKey.count.ToString()}";
        /// <summary>
        /// Init makes the shower open the travel screen for this map. A map without a shower is
        /// ignored here and in both click handlers.
        /// </summary>
        public void Init()
        {
            if (shower == null)
                return;

            shower.Show(true,
               () =>
               {
                   GameManager.map.travel.Show(this);
               }
               );
        }

        internal void ClickDown()
        {
            if (shower == null)
                return;
            shower.MouseDown();
        }

        internal void ClickUp()
        {
            if (shower == null)
                return;
            shower.MouseUp();
        }
    }

    public GamePlayUI ui;

    [Header("->ExtraChance")]
    public ExtraChanceData extraChance;

    public ExtraChanceData extraCustomer;
    public ExtraChanceData extraTime;

    /// <summary>
    /// These counters are reset together in Restart. EndLevel, Win and Gameover read money plus
    /// moneyCombo as one total.
    /// </summary>
    public ObscuredInt countDish = 0;
    public ObscuredInt countConsent = 0;
    public ObscuredInt money = 0;
    public ObscuredInt moneyCombo = 0;
    /// <summary>
    /// Static flags shared by all level components: end stops machine, delivery and timer updates.
    /// The other flags are read by cooking slots and deliveries.
    /// </summary>
    public static bool end = false;
    public static bool autoDelivery = true;
    public static bool fastCock = true;
    public static bool doubleCoin = true;
    public static bool notBurn = true;
    public static bool frezeCombo = true;

    [Space]
    public DeliveryController[] deliveries;

    public CookingMachineController[] machines;
    public MakerController[] makers;
    public FoodData[] foods;

    public ObjectPoolManager pool;
    public FoodItemController foodPrefab;

    public LevelData data;

    public BuyerManager buyer;
    public Combo combo;

    /// <summary>
    /// Remaining seconds on Time levels. Show sets it from data.valueType, and AddExtraTime sets it
    /// to 30.
    /// </summary>
    public float time;
    private int length;

    private int lengthCash;
    /// <summary>
    /// Reused by GetSprite and cleared on each call.
    /// </summary>
    private List<FoodData> cashFood = new List<FoodData>();

    private int lengthDelivery;

    [Header("-> Shower")]
    public Sprite dishSprite;

    [Header("-> Shower")]
    public Sprite coinSprite;

    [Header("-> Shower")]
    public Sprite consetSprite;

    public ItemShowerManager shower;

    [Header("-> Travel")]
    public Map nextMap;

    public Map previusMap;

    private int indexLevel;

    [Header("-> Music")]
    public Music music;
    public Music gameplay;

    /// <summary>
    /// Must run before Show. It hides the level and finds makers, including inactive ones. It also
    /// creates the HUD from the Resources asset "HUD" and starts the menu music.
    /// </summary>
    internal void Init()
    {
        gameObject.SetActive(false);
        pool.Init();
        buyer.Init();
        makers = UnityEngine.Object.FindObjectsOfType<MakerController>(true);
        ui = UnityEngine.Object.Instantiate(Resources.Load<GamePlayUI>("HUD"));
        ui.Init();
        ui.transform.SetParent(transform, false);
        lengthDelivery = deliveries.Length;
        shower = FindObjectOfType<ItemShowerManager>(true);
        shower.Init();
        combo = FindObjectOfType<Combo>(true);
        nextMap.Init();
        previusMap.Init();
        SoundController.Instance.Play((int)music);
    }

    private void FixedUpdate()
    {
        if (end)
            return;
        // Only Time levels count down. The level ends once time drops below -1, about one second
        // after the HUD reaches 0.
        if (data.type == LevelData.TypeLevel.Time)
        {
            time -= Time.fixedDeltaTime;
            // Negative time is displayed as 0.
            ui.hud.UpdateValue(Mathf.Clamp(time, 0, time));
            if (time < -1)
            {
                combo.Remove();
                Debug.Log("-----------< end Time >-----------");
                GameManager.level.EndLevel();
            }
        }
    }

    public void MouseDown()
    {
        nextMap.ClickDown();
        previusMap.ClickDown();
    }

    public void MouseUp()
    {
        nextMap.ClickUp();
        previusMap.ClickUp();
    }

    internal void Show(MapItemShower selected)
    {
        // data and time are set before Restart, and end is cleared after it so the level runs
        // again.
        data = selected.level.nowLevel;
        length = foods.Length;
        time = data.valueType;

        data.Init();

        Restart();

        buyer.SetData(data);
        end = false;

        gameObject.SetActive(true);

        ui.hud.Init(data);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent($"Start:{SceneManager.GetActiveScene().name}:{selected.level.name}:{selected.level.index}");
        indexLevel = selected.level.index;

        SoundController.Instance.Stop((int)music);
        SoundController.Instance.Play((int)gameplay);
    }

    internal void Restart()
    {
        // Restarts deliveries, then machines, then makers. It then resets all four counters and
        // notifies GameManager.Restart subscribers.
        for (int i = 0, l = deliveries.Length; i < l; i++)
            deliveries[i].Restart();
        for (int i = 0, l = machines.Length; i < l; i++)
            machines[i].Restart();
        for (int i = 0, l = makers.Length; i < l; i++)
            makers[i].Restart();

        buyer.Restart();
        moneyCombo = money = 0;
        countConsent = countDish = money = moneyCombo = 0;
        ui.Restart();
        GameManager.Restart?.Invoke();
    }

    public void Hide()
    {
        buyer.Hide();
        gameObject.SetActive(false);
    }

    public void AddExtraTime()
    {
        // Grants 30 seconds and an extra buyer, and reopens the level by clearing end.
        time = 30;
        buyer.AddExtraBuyer();
        end = false;
    }

    internal IEnumerator StartGame()
    {
        // Resumes time, waits one second, then lets each machine, delivery and maker show its
        // unlock effect.
        Time.timeScale = 1;

        yield return new WaitForSeconds(1);
        for (int i = 0; i < machines.Length; i++)
            machines[i].ShowLevelUp();

        for (int i = 0; i < deliveries.Length; i++)
            deliveries[i].ShowLevelUp();
        for (int i = 0; i < makers.Length; i++)
            makers[i].ShowLevelUp();
    }

    public Sprite GetSprite(List<FoodItem> _foods)
    {
        // Finds the recipe whose food set matches the list. Candidates must first have the same
        // count, then every recipe food must appear in the list. Example: [A, B] matches a
        // two-food recipe holding B and A in any order. Returns null when nothing matches; length
        // is set only in Show.
        cashFood.Clear();
        int l = _foods.Count;
        for (int i = 0; i < length; i++)
            if (l == foods[i].food.Length)
                cashFood.Add(foods[i]);
        lengthCash = cashFood.Count;

        for (int i = 0; i < lengthCash; i++)
        {
            bool pass = true;
            for (int j = 0; j < l && pass; j++)
                if (!_foods.Contains(cashFood[i].food[j]))
                    pass = false;
            if (pass)
                return cashFood[i].sprite;
        }

        return null;
    }

    public void Born(Vector2 _start, Vector2 _target, int _value, Sprite _sr, Action _action)
    {
        shower.Born(_start, _target, _value, _sr, _action);
    }

    public void AddDishes(ObscuredInt _count, Vector3 _pos)
    {
        // On Dish levels the icon flies from the world position to the HUD, and the count is added
        // in the callback. Otherwise it is added at once.
        if (data.typeWining == LevelData.TypeWin.Dish)
        {
            Born(Camera.main.WorldToScreenPoint(_pos), ui.targetShower.position, _count, dishSprite, () =>
            {
                AddDishes(_count);
            });
        }
        else
            AddDishes(_count);
    }

    private void AddDishes(ObscuredInt _count)
    {
        countDish += _count;
        if (data.typeWining == LevelData.TypeWin.Dish)
            ui.hud.UpdateProgesBar(countDish, data.valueWining);
    }

    public void AddConsent(ObscuredInt _count, Vector3 _pos)
    {
        if (data.typeWining == LevelData.TypeWin.Consent)
        {
            Born(Camera.main.WorldToScreenPoint(_pos), ui.targetShower.position, _count, consetSprite, () =>
            {
                AddConsent(_count);
            });
        }
        else
            AddConsent(_count);
    }

    private void AddConsent(ObscuredInt _count)
    {
        countConsent += _count;
        if (data.typeWining == LevelData.TypeWin.Consent)
            ui.hud.UpdateProgesBar(countConsent, data.valueWining);
    }

    // Coin
    public void AddCoin(ObscuredInt _count, Vector3 _pos)
    {
        if (data.typeWining == LevelData.TypeWin.Coin)
        {
            Born(Camera.main.WorldToScreenPoint(_pos), ui.targetShower.position, _count, coinSprite, () =>
            {
                AddCoin(_count);
            });
        }
        else
            AddCoin(_count);
    }

    private void AddCoin(ObscuredInt _value)
    {
        // Progress uses money plus combo money, the same total EndLevel checks.
        money += _value;
        if (data.typeWining == LevelData.TypeWin.Coin)
            ui.hud.UpdateProgesBar(money + moneyCombo, data.valueWining);
    }

    public void AddCoinCombo(ObscuredInt _value)
    {
        print("--------Add Comboooo ---> " + _value);
        // Combo coins are added without animation but still count toward a Coin win.
        moneyCombo += _value;
        if (data.typeWining == LevelData.TypeWin.Coin)
            ui.hud.UpdateProgesBar(money + moneyCombo, data.valueWining);
    }



    public void EndLevel()
    {
        print("-------------< end Game >---------------");
        // Buyers are ended first. Each win type compares its own counter with valueWining, and a
        // shortfall offers an extra chance. Example: Coin with money 80, combo 25 and goal 100
        // wins.
        buyer.EndLevel();
        switch (data.typeWining)
        {
            case LevelData.TypeWin.Coin:
                if (money + moneyCombo >= data.valueWining)
                {
                    print("-------------< Win Game >---------------");
                    Win();
                }
                else
                {
                    print("-------------< Lose Game >---------------");
                    ExtraChnace();
                }
                break;

            case LevelData.TypeWin.Dish:
                if (countDish >= data.valueWining)
                {
                    print("-------------< Win Game >---------------");
                    Win();
                }
                else
                {
                    print("-------------< Lose Game >---------------");
                    ExtraChnace();
                }
                break;

            case LevelData.TypeWin.Consent:
                if (countConsent >= data.valueWining)
                {
                    print("-------------< Win Game >---------------");
                    Win();
                }
                else
                {
                    print("-------------< Lose Game >---------------");
                    ExtraChnace();
                }
                break;

            default:
                break;
        }
    }

    public void ExtraChnace()
    {
        // Buyer levels offer extra customers and Time levels offer extra time; other level types
        // get no prompt.
        if (end)
            return;

        switch (data.type)
        {
            case LevelData.TypeLevel.Buyer:
                ShowAnotherChance(extraCustomer, () =>
                {
                    end = false;
                    buyer.AddExtraBuyer();
                });
                break;

            case LevelData.TypeLevel.Time:
                ShowAnotherChance(extraTime, AddExtraTime);
                break;
        }
    }

    


    public void BurnFood()
    {
        print("-> Burned Food");
        if (end)
            return;

        // Burning matters only on NotBurn levels, where the extra-chance prompt appears. Accepting
        // it runs an empty action.
        if (data.NotBurn)
        {
            print("------------< Game Over >-------------");
            GameManager.level.ShowAnotherChance(extraChance, (() =>
            {

            }));
        }
    }

    public void SendTrash()
    {
        print("-> Send Trash");
        if (end)
            return;

        if (data.DontTrash)
        {
            print("------------< Game Over >-------------");
            GameManager.level.ShowAnotherChance(extraChance, (() =>
            {
            }));
        }
    }

    public void LosingBuyer()
    {
        print("-> Left Buyer");
        if (end)
            return;

        if (data.NotLosingCustomers)
        {
            print("------------< Game Over >-------------");

            GameManager.level.ShowAnotherChance(extraChance, (() =>
            {
            }));
        }
    }


    public void UpdateBuyerCount(int _count)
    {
        if (data.type == LevelData.TypeLevel.Buyer)
            ui.hud.UpdateValue(data.valueType - _count);
    }

    public void ShowAnotherChance(ExtraChanceData _data, UnityAction _action)
    {
        // Without extra-chance data the game goes straight to Gameover. Otherwise the UI offers
        // the continue action, and declining leads to Gameover.
        if (!_data)
            Gameover();
        else
            ui.anotherChangce.Show(_data, _action, () =>
           {
               Gameover();
           });
    }

    public void Gameover()
    {
        // end stops a second finish. The reported total is money plus combo money.
        if (end)
            return;

        end = true;
        GameManager.map.GameOver((uint)((int)money + (int)moneyCombo));
        SoundController.Instance.Stop((int)GameManager.level.gameplay);
    }

    [ContextMenu("-> Win")]
    public void Win()
    {
        if (end)
            return;

        end = true;
        GameManager.map.Win((uint)((int)money + (int)moneyCombo));
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent($"Win:{SceneManager.GetActiveScene().name}:{data.name}:{indexLevel}");
        SoundController.Instance.Stop((int)GameManager.level.gameplay);
    }

    public void ShowMap()
    {
        GameManager.map.MainMenu();
    }

    public void LoadScene()
    {
    }

    public IEnumerator DelayAutoDelivery(float _time)
    {
        // Coroutine that runs AutoDelivery after _time seconds.
        yield return new WaitForSeconds(_time);
        AutoDelivery();
    }

    public void AutoDelivery()
    {
        // Checks the static autoDelivery flag, then triggers deliveries before machines.
        if (!autoDelivery)
            return;
        for (int i = 0; i < lengthDelivery; i++)
        {
            deliveries[i].AutoDelivery();
        }

        for (int i = 0, l = machines.Length; i < l; i++)
        {
            machines[i].AutoDelivery();
        }
    }

    internal void PowerUp_01()
    {
        // Each power-up hands off to the buyer manager and logs an analytics event.
        buyer.HoldOne();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PowerUp_01");
    }

    public void PowerUp_02()
    {
        buyer.HoldAll();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PowerUp_02");
    }
}
