// The scene's assets, as the Unity project keeps them: placeholder sprites and sounds (plain names,
// no pixels, no samples), the ScriptableObjects (foods, dishes, levels, currencies, achievements,
// sounds, upgrades, extra chances) and the prefabs (food, guest, the "HUD" resource, pooled rows,
// effects and flying icons). A prefab is built like a scene object, then marked as an asset.
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Client.Sound;
using Dalsaza.SpecialData;
using Dalsaza.SpecialData.Sound;
using Dalsaza.system.Achievement;
using Dalsaza.system.Currency;
using Dalsaza.system.Server;
using Dalsaza.Tool.Upgrade;
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static Example.Scene;

namespace Example
{
    /// <summary>
    /// Holds every asset the constructor builds; each field is filled once there, and within this
    /// class only D reads one back (the dishes array).
    /// </summary>
    internal sealed class Assets
    {
        // Foods in their stages (raw -> cooked -> burned) and the dishes made of them.
        public FoodItem Bun, RawPatty, Patty, Cheese, Lettuce, RawFries, Fries, Cup, Cola;
        public FoodData[] dishes;
        public LevelsData[] levels;
        public CurrencyData currency;
        public UnityEvent[] noCurrency;   // each currency's buy prompt action (the scene wires it)
        public SoundData sound;
        public AchivmentData[] achievements;
        public ExtraChanceData extraChance, extraCustomer, extraTime;
        public CookingMachineData grill, fryer, soda;
        public DeliveryData plates, board;

        // Prefabs.
        public FoodItemController food;
        public BuyerController guest;
        public GamePlayUI hud;
        public Move flyingIcon;
        public EffectController[] effects;
        public ItemRewardShower rewardIcon;
        public CurrencyGroupShower_Item rewardRow;
        public AchievementItemUi achievementRow;
        public LeaderBordShower leaderBoardRow;

        /// <summary>
        /// Foods must run before Levels, because Levels finds dishes by name through D, and D reads
        /// the dishes array that Foods fills; Data and Prefabs depend on neither.
        /// </summary>
        public Assets() { Foods(); Levels(); Data(); Prefabs(); }

        /// <summary>
        /// Every ScriptableObject here is created through this helper, so the prefixed name (Food_,
        /// Level_, Machine_ and so on) is the only label an asset carries; D relies on the Food_
        /// prefix to find a dish.
        /// </summary>
        static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        /// Upgrade levels, `perLevel` values each; `index` is the current level.
        static UpgradeData Upgrade(string name, int index, int perLevel, params float[] values)
        {
            UpgradeData data = Asset<UpgradeData>(name);
            data.index = index;
            // values is cut into consecutive groups of perLevel, one level per group: the grill's
            // values 1, 4, 2, 3 with perLevel 2 give levels [1, 4] and [2, 3], and index 1 selects
            // the second. Integer division drops a short trailing group, so five values with
            // perLevel 2 make two levels; a perLevel of zero throws DivideByZeroException.
            data.levels = Enumerable.Range(0, values.Length / perLevel).Select(l => new UpgradeData.Level
            {
                values = values.Skip(l * perLevel).Take(perLevel)
                    .Select(v => new UpgradeData.Value { value = v }).ToArray()
            }).ToArray();
            return data;
        }

        static FoodItem Food(string name, float price, FoodItem next = null)
        {
            // The price becomes a one-level upgrade at index 0 holding that single value, so
            // Food("Bun", 5) gives level.levels[0].values[0].value == 5; next is the food this one
            // turns into, and null ends the chain.
            FoodItem food = Asset<FoodItem>("FoodItem_" + name);
            food.sprite = Scene.Sprite(name); food.nextFood = next;
            food.level = Upgrade("01_FoodItem_" + name, 0, 1, price);
            return food;
        }

        static FoodData Dish(string name, params FoodItem[] foods)
        {
            FoodData dish = Asset<FoodData>("Food_" + name);
            dish.sprite = Scene.Sprite(name); dish.food = foods;
            return dish;
        }

        void Foods()
        {
            Bun = Food("Bun", 5);
            // Each chain is built from its last stage backwards, because a food needs its next
            // stage when it is created: BurnedPatty before Patty before RawPatty, BurnedFries
            // before Fries before RawFries, Cola before Cup. The burned stages are made inline and
            // kept in no field.
            Patty = Food("Patty", 10, Food("BurnedPatty", 0));
            RawPatty = Food("RawPatty", 0, Patty);
            Cheese = Food("Cheese", 5);
            Lettuce = Food("Lettuce", 5);
            // Cheese and Lettuce list each other in anitFood, the same pair the dish list below
            // keeps apart.
            Cheese.anitFood = new[] { Lettuce };
            Lettuce.anitFood = new[] { Cheese };
            Fries = Food("Fries", 10, Food("BurnedFries", 0));
            RawFries = Food("RawFries", 0, Fries);
            Cola = Food("Cola", 5);
            Cup = Food("Cup", 0, Cola);

            // Every combination a plate can hold on the way (the bun always first; cheese and
            // lettuce never together), the lettuce alone on the cutting board, fries and cola.
            dishes = new[]
            {
                Dish("Bun", Bun), Dish("Burger", Bun, Patty), Dish("CheeseBurger", Bun, Patty, Cheese),
                Dish("LettuceBurger", Bun, Patty, Lettuce), Dish("BunCheese", Bun, Cheese),
                Dish("BunLettuce", Bun, Lettuce), Dish("Lettuce", Lettuce), Dish("Fries", Fries), Dish("Cola", Cola)
            };

            // The grill gets two levels, [1, 4] and [2, 3], and starts at index 1; the fryer and
            // soda each get a single level, [2, 3] and [2, 2], at index 0. The third argument is
            // stored as burnedTime: 6 for the grill, 5 for the fryer and -1 for the soda.
            grill = Machine("Grill", RawPatty, 6, Upgrade("03_Machine_Grill", 1, 2, 1, 4, 2, 3));
            fryer = Machine("Fryer", RawFries, 5, Upgrade("03_Machine_Fryer", 0, 2, 2, 3));
            soda = Machine("Soda", Cup, -1, Upgrade("03_Machine_Soda", 0, 2, 2, 2));
            // Only the soda machine has autoMake and autoSend set.
            soda.autoMake = soda.autoSend = true;
            // Plates hold two one-value levels, 1 and 2, and start at index 1, so the current
            // value is 2; the board has the single value 1.
            plates = Delivery("Plates", Upgrade("02_Delivery_Plates", 1, 1, 1, 2));
            board = Delivery("Board", Upgrade("02_Delivery_Board", 0, 1, 1));
        }

        static CookingMachineData Machine(string name, FoodItem raw, float burn, UpgradeData level)
        {
            CookingMachineData data = Asset<CookingMachineData>("Machine_" + name);
            data.foodItem = raw; data.burnedTime = burn; data.level = level;
            return data;
        }

        static DeliveryData Delivery(string name, UpgradeData level)
        {
            DeliveryData data = Asset<DeliveryData>("Delivery_" + name);
            data.level = level;
            return data;
        }

        /// <summary>
        /// Looks a dish up by the name Dish gave it. First throws InvalidOperationException when
        /// nothing matches, so a misspelled dish in a level stops the constructor.
        /// </summary>
        FoodData D(string name) => dishes.First(d => d.name == "Food_" + name);

        /// <summary>
        /// One customer: the delay stored with it and the dishes it orders, in the order given.
        /// </summary>
        static LevelData.Customer C(float delay, params FoodData[] foods) => new LevelData.Customer { delay = delay, foods = foods };

        /// <summary>
        /// Every level gets the same waitingTime 20, holdTime 5 and extraTimeReciveFood 3. rules
        /// sets NotBurn, DontTrash and NotLosingCustomers together, so a level has all three or
        /// none; value goes to valueType and goal to valueWining.
        /// </summary>
        static LevelData Level(string name, LevelData.TypeLevel type, float value, LevelData.TypeWin win, int goal,
            int max, bool rules, params LevelData.Customer[] customers)
        {
            LevelData level = Asset<LevelData>("Level_" + name);
            level.type = type; level.valueType = value;
            level.typeWining = win; level.valueWining = goal;
            level.customers = customers;
            level.maximumBuyersAvailable = max;
            level.waitingTime = 20; level.holdTime = 5; level.extraTimeReciveFood = 3;
            level.NotBurn = level.DontTrash = level.NotLosingCustomers = rules;
            return level;
        }

        static LevelsData Levels(string name, params LevelData[] list)
        {
            LevelsData levels = Asset<LevelsData>("Levels_" + name);
            levels.levels = list;
            return levels;
        }

        /// <summary>
        /// Four groups of two levels. Burger holds Buyer levels won by Coin, with goals 30 and 40.
        /// Fries holds Time levels of 30 and 40 won by Dish, with goals 5 and 6. Consent has goals
        /// 4 and 5. Rules is the only group built with rules true, with Coin goals 20 and 25. Each
        /// Buyer level lists three customers and allows 2 buyers at once; Time levels allow 3.
        /// </summary>
        void Levels()
        {
            var buyer = LevelData.TypeLevel.Buyer;
            var time = LevelData.TypeLevel.Time;
            levels = new[]
            {
                Levels("Burger",
                    Level("1_1", buyer, 3, LevelData.TypeWin.Coin, 30, 2, false,
                        C(0.5f, D("Burger")), C(2, D("CheeseBurger"), D("Cola")), C(2, D("LettuceBurger"))),
                    Level("1_2", buyer, 3, LevelData.TypeWin.Coin, 40, 2, false,
                        C(0.5f, D("CheeseBurger")), C(2, D("LettuceBurger"), D("Fries")), C(2, D("Burger"), D("Cola")))),
                Levels("Fries",
                    Level("2_1", time, 30, LevelData.TypeWin.Dish, 5, 3, false,
                        C(0.5f, D("Fries")), C(2, D("Cola")), C(3, D("Fries"), D("Cola")), C(3, D("Burger")),
                        C(3, D("Fries")), C(3, D("Cola"))),
                    Level("2_2", time, 40, LevelData.TypeWin.Dish, 6, 3, false,
                        C(0.5f, D("Burger")), C(2, D("Fries")), C(3, D("Cola")), C(3, D("CheeseBurger")),
                        C(3, D("Fries"), D("Cola")), C(3, D("Burger")), C(3, D("Cola")))),
                Levels("Consent",
                    Level("3_1", buyer, 3, LevelData.TypeWin.Consent, 4, 2, false,
                        C(0.5f, D("Burger")), C(2, D("Fries")), C(2, D("Cola"))),
                    Level("3_2", buyer, 3, LevelData.TypeWin.Consent, 5, 2, false,
                        C(0.5f, D("CheeseBurger")), C(2, D("Fries"), D("Cola")), C(2, D("Burger")))),
                Levels("Rules",
                    Level("4_1", buyer, 3, LevelData.TypeWin.Coin, 20, 2, true,
                        C(0.5f, D("Burger")), C(2, D("CheeseBurger")), C(2, D("Fries"))),
                    Level("4_2", buyer, 3, LevelData.TypeWin.Coin, 25, 2, true,
                        C(0.5f, D("LettuceBurger")), C(2, D("Fries")), C(2, D("Burger"), D("Cola")))),
            };
        }

        /// <summary>
        /// The three extra-chance offers are built the same way, with type Gem and a price that
        /// Need builds from Gem and 5; only the asset name and title differ.
        /// </summary>
        static ExtraChanceData Chance(string name, string title)
        {
            ExtraChanceData chance = Asset<ExtraChanceData>("AnotherChance_" + name);
            chance.title = title;
            chance.type = new CurrencyManager.CurrencyName { type = NameCurrency.Gem };
            chance.price = Need(NameCurrency.Gem, 5);
            return chance;
        }

        /// <summary>
        /// Each tuple becomes one level, in the order given, holding the value and a reward that
        /// Need builds from the currency and count; ServeDish gets (3, 20 Coin) and then (10, 2
        /// Gem). The icon sprite uses the bare name, without the Achivment_ prefix.
        /// </summary>
        static AchivmentData Achieve(string name, string title, string description, params (int value, NameCurrency type, uint count)[] list)
        {
            AchivmentData data = Asset<AchivmentData>("Achivment_" + name);
            data.title = title; data.description = description; data.icon = Scene.Sprite(name);
            data.levels = list.Select(l => new AchivmentData.Level { value = l.value, reward = Need(l.type, l.count) }).ToArray();
            return data;
        }

        void Data()
        {
            // One currency per NameCurrency value, in its order; the buy prompt of each opens the shop
            // (wired by the scene, which holds the shop).
            uint[] first = { 50, 10, 5, 2, 2, 2, 2, 2, 0 };
            currency = Asset<CurrencyData>("CurrencyData");
            // noCurrency takes its length from first, and both line up with the currency list only
            // by index. If NameCurrency had more than nine names, first[i] would throw
            // IndexOutOfRangeException; with fewer, the last slots of noCurrency would stay null.
            noCurrency = new UnityEvent[first.Length];
            currency.currencies = Enum.GetNames(typeof(NameCurrency)).Select((name, i) =>
            {
                // The icon sprite has the enum name, and the prompt names the currency, e.g. "Not
                // enough Gem: open the shop?".
                var c = new CurrencyData.Currency { name = name, icon = Scene.Sprite(name), msg = "Not enough " + name + ": open the shop?" };
                Set(c, "firstCount", (ObscuredUInt)first[i]);
                // The same UnityEvent instance goes into noCurrency[i] and into the currency, so
                // listeners the scene adds to noCurrency[i] sit on the event this currency holds.
                Set(c, "noCurrency", noCurrency[i] = new UnityEvent());
                return c;
            }).ToArray();

            // One sound category per SFx and per Music value (music loops).
            sound = Asset<SoundData>("Data_Sound");
            sound.maxPlay = 8;
            // All SFx categories come first, then all Music ones; each keeps its enum value as id
            // and its enum name as name, and only the Music categories loop.
            sound.categories = Enum.GetValues(typeof(SFx)).Cast<int>().Select(id => Sound(id, ((SFx)id).ToString(), false))
                .Concat(Enum.GetValues(typeof(Music)).Cast<int>().Select(id => Sound(id, ((Music)id).ToString(), true))).ToArray();

            achievements = new[]
            {
                Achieve("ServeDish", "Waiter", "Serve dishes to guests", (3, NameCurrency.Coin, 20), (10, NameCurrency.Gem, 2)),
                Achieve("EarnCoin", "Cashier", "Earn coins", (5, NameCurrency.Gem, 1), (20, NameCurrency.Coin, 50)),
                Achieve("WinLevel", "Chef", "Win levels", (1, NameCurrency.Key, 1), (3, NameCurrency.Gem, 3)),
            };

            extraChance = Chance("Rule", "A rule was broken! Go on for 5 Gem?");
            extraCustomer = Chance("Customer", "Three more guests for 5 Gem?");
            extraTime = Chance("Time", "30 more seconds for 5 Gem?");
        }

        /// <summary>
        /// Each category holds a single clip named after it at volume 1, with 60 passed to Clip for
        /// music and 0.5 for effects.
        /// </summary>
        static SoundController.SoundCategory Sound(int id, string name, bool music) => new SoundController.SoundCategory
        {
            name = name, id = id, loop = music, volume = 1,
            clips = new[] { Clip(name, music ? 60 : 0.5f) }
        };

        /// A prefab: built inactive like a scene object, then made an asset.
        static T Prefab<T>(T component) where T : Component
        {
            // The object is marked as a prefab before it is activated. The same component is
            // returned, so callers can write x = Prefab(x).
            Engine.MarkPrefab(component.gameObject);
            component.gameObject.SetActive(true);
            return component;
        }

        void Prefabs()
        {
            // The food prefab is a single object: the controller plus a SpriteRenderer on the same
            // object, stored in sr.
            food = Add<FoodItemController>(Make("Food"));
            food.sr = Add<SpriteRenderer>(food.gameObject);
            food = Prefab(food);

            guest = Prefab(Guest());
            hud = Prefab(Hud());

            flyingIcon = Add<Move>(Make("FlyingIcon"));
            flyingIcon.sr = Add<Image>(flyingIcon.gameObject);
            flyingIcon.txt = Scene.Text("FlyingIconText", flyingIcon.transform, 0, -40);
            // The icon's scale curve rises from 1 to 1.3 at its midpoint and returns to 1, with
            // time set to 0.5.
            flyingIcon.scaleCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.3f), new Keyframe(1, 1));
            flyingIcon.time = 0.5f;
            flyingIcon = Prefab(flyingIcon);

            // One effect prefab per Particle name, named name + "Effect". Each has a one-second,
            // non-looping ParticleSystem and an effect time of 1 to match.
            effects = Enum.GetNames(typeof(Particle)).Select(name =>
            {
                EffectController effect = Add<EffectController>(Make(name + "Effect"));
                effect.particle = Add<ParticleSystem>(effect.gameObject);
                effect.particle.loop = false; effect.particle.duration = 1;
                effect.time = 1;
                return Prefab(effect);
            }).ToArray();

            rewardIcon = Add<ItemRewardShower>(Make("RewardIcon"));
            rewardIcon.icon_img = Add<Image>(rewardIcon.gameObject);
            // The count text sits 40 below the icon.
            rewardIcon.count_txt = Scene.Text("RewardIconCount", rewardIcon.transform, 0, -40);
            rewardIcon.speed = 5;
            rewardIcon = Prefab(rewardIcon);

            rewardRow = Add<CurrencyGroupShower_Item>(Make("RewardRow"));
            rewardRow.icon_img = Add<Image>(rewardRow.gameObject);
            rewardRow.count_Txt = Scene.Text("RewardRowCount", rewardRow.transform, 80, 0);
            rewardRow = Prefab(rewardRow);

            // The row's parts run left to right, from the icon at x -400 to the claim button at
            // 400, with title and description stacked at -200. completed keeps the check image's
            // GameObject, not the Image.
            AchievementItemUi row = Add<AchievementItemUi>(Make("AchievementRow"));
            Transform t = row.transform;
            row.icon_img = Scene.Image("AchievementIcon", t, -400, 0, null);
            row.title_txt = Scene.Text("AchievementTitle", t, -200, 30);
            row.description_txt = Scene.Text("AchievementDescription", t, -200, -30);
            row.value_txt = Scene.Text("AchievementValue", t, 50, 0);
            row.progesBar_img = Scene.Image("AchievementBar", t, 50, -40, "Bar");
            row.reward_txt = Scene.Text("AchievementReward", t, 200, 0);
            row.rewardType_img = Scene.Image("AchievementRewardType", t, 260, 0, null);
            row.completed = Scene.Image("AchievementCompleted", t, 350, 0, "Check").gameObject;
            row.giveReward_btn = Scene.Button("AchievementClaim", t, 400, 0, "Claim");
            achievementRow = Prefab(row);

            leaderBoardRow = Add<LeaderBordShower>(Make("LeaderBoardRow"));
            t = leaderBoardRow.transform;
            // Rank, name and score share one line at x -300, 0 and 300.
            leaderBoardRow.rank_txt = Scene.Text("LeaderBoardRowRank", t, -300, 0);
            leaderBoardRow.name_txt = Scene.Text("LeaderBoardRowName", t, 0, 0);
            leaderBoardRow.score_txt = Scene.Text("LeaderBoardRowScore", t, 300, 0);
            leaderBoardRow = Prefab(leaderBoardRow);
        }

        /// A guest: walks to a seat, shows up to three orders over its head in a row, a patience bar
        /// and two consent hearts.
        static BuyerController Guest()
        {
            GameObject go = Make("Guest");
            BuyerController guest = Add<BuyerController>(go);
            Add<SpriteRenderer>(go).sprite = Scene.Sprite("Guest");
            guest.animation = Add<Animator>(go);
            guest.order = Add<SortingGroup>(go);
            guest.speed = 3;

            // The order holder sits 2.2 up from the guest and carries a Sorting with space 1 and
            // its own Animator.
            GameObject orders = Make("Orders", go.transform, 0, 2.2f);
            guest.orderShower = orders;
            guest.sorting = Add<Dalsaza.Sorting.Sorting>(orders); guest.sorting.space = 1;
            guest.aniOrder = Add<Animator>(orders);
            guest.orders = Enumerable.Range(1, 3).Select(i =>
            {
                // Order i sits at x = i - 2, so the three slots are at -1, 0 and 1, one unit apart
                // like the Sorting space; each starts inactive, and only its SpriteRenderer is
                // kept.
                GameObject order = Make("Order" + i, orders.transform, i - 2, 0);
                order.SetActive(false);
                return new BuyerController.Order { sr = Add<SpriteRenderer>(order) };
            }).ToArray();

            // The patience bar is 1.4 up; the two hearts sit at x -0.4 and 0.4 and 3.3 up, higher
            // than the orders at 2.2.
            guest.progress = Bar("Patience", go.transform, 0, 1.4f);
            guest.consents_01 = Make("Consent1", go.transform, -0.4f, 3.3f);
            Add<SpriteRenderer>(guest.consents_01).sprite = Scene.Sprite("Heart");
            guest.consents_02 = Make("Consent2", go.transform, 0.4f, 3.3f);
            Add<SpriteRenderer>(guest.consents_02).sprite = Scene.Sprite("Heart");
            return guest;
        }

        /// The level's screen (screen pixels): what is left, the goal bar, the another-chance panel,
        /// where flying icons land, the power-ups and home.
        static GamePlayUI Hud()
        {
            GameObject go = Make("HUD");
            Transform t = go.transform;
            GamePlayUI ui = Add<GamePlayUI>(go);

            // Positions are screen pixels: the info row is at (540, 1820), horizontally centred on
            // the default 1080-wide screen, and TargetShower is beside it at (640, 1820).
            GameObject info = Make("HUDInfo", t, 540, 1820);
            HUD hud = ui.hud = Add<HUD>(info);
            hud.value_txt = Scene.Text("HUDValue", info.transform, -300, 0);
            hud.progress_img = Scene.Image("HUDGoalBar", info.transform, 100, 0, "Bar");
            hud.progress_txt = Scene.Text("HUDProgress", info.transform, 100, -50);
            ui.targetShower = Make("TargetShower", t, 640, 1820).transform;

            // The chance panel is centred at (540, 960), the middle of the default screen. Its
            // price, currency icon and balance share one row, and both buttons sit 200 below its
            // centre.
            GameObject chance = Make("AnotherChance", t, 540, 960);
            AnotherChance another = ui.anotherChangce = Add<AnotherChance>(chance);
            another.panel = Scene.Image("ChancePanel", chance.transform, 0, 0, "Panel").gameObject;
            Transform p = another.panel.transform;
            another.title_txt = Scene.Text("ChanceTitle", p, 0, 200);
            another.price_txt = Scene.Text("ChancePrice", p, -100, 0);
            another.currency_img = Scene.Image("ChanceCurrency", p, 0, 0, null);
            another.balance_txt = Scene.Text("ChanceBalance", p, 100, 0);
            another.accept_btn = Scene.Button("ChanceAccept", p, -150, -200, "Accept");
            another.decline_btn = Scene.Button("ChanceDecline", p, 150, -200, "Decline");

            // The power-ups share y 120 at x 100 and 250; home shares y 1820 with the info row, at
            // x 980.
            ui.powerUp01_btn = Scene.Button("PowerUp01", t, 100, 120, "HoldOne");
            ui.powerUp02_btn = Scene.Button("PowerUp02", t, 250, 120, "HoldAll");
            ui.home_btn = Scene.Button("HomeButton", t, 980, 1820, "Home");
            return ui;
        }
    }
}
