using System.Globalization;
using System.Text.RegularExpressions;
using Example;
using Xunit;

namespace Tests;

/// Opens a level the way a player does and reads the guests off `show Buyer`.
static class LevelPlay
{
    /// A fresh game, boosters off unless asked, map item `item` clicked at 1 s; the level opens at 1.5 s.
    public static Host Open(int item, bool boostersOff = true, string prefs = null, params string[] before)
    {
        Host game = Play.Start(prefs);
        if (boostersOff) game.BoostersOff();
        game.Do(before);
        game.Do("wait 1", "click MapItem" + item);
        return game;
    }

    /// The seated or walking guests: their orders still open and their patience, e.g. "Fries+Cola 0.73"
    /// (" 0.97" once all are served).
    public static List<string> Guests(Host game)
    {
        var guests = new List<string>();
        foreach (string block in Regex.Split(game.Do("show Buyer"), @"(?=\n  Buyer/Guest\(Clone\))").Skip(1))
        {
            if (block.Split('\n')[1].EndsWith("(inactive)")) continue;
            string orders = string.Join("+", Regex.Matches(block, @"Order\d: sprite=(\w+)\n").Select(m => m.Groups[1].Value));
            string patience = Regex.Match(block, @"Patience: sprite=Bar size=([\d.]+)x").Groups[1].Value;
            guests.Add(orders + " " + patience);
        }
        return guests;
    }

    public static float Patience(string guest) => float.Parse(guest.Split(' ')[1], CultureInfo.InvariantCulture);
}

public class LevelTests
{
    [Fact]
    public void GuestCountLevelIsWonByCoins()
    {
        var game = LevelPlay.Open(1);
        Assert.Contains("currencyCount_Energy = 4", game.Do("wait 2"));
        Assert.Contains("HUDValue: active at (240, 1820) text=\"3\"", game.Do("show HUDValue"));
        Assert.Contains("text=\"0/30\"", game.Do("show HUDProgress"));
        Assert.Equal(new[] { "Burger 1" }, LevelPlay.Guests(game));

        // A burger: the bun on the plate, the patty cooked on the grill and moved on, the plate served.
        game.Do("tap BunMaker", "tap PattyMaker");
        Assert.Contains("GrillSlot1Pos/Food(Clone): sprite=RawPatty", game.Do("show GrillSlot1"));
        game.Do("wait 3.2");
        Assert.Contains("GrillSlot1Pos/Food(Clone): sprite=Patty", game.Do("show GrillSlot1"));
        game.Do("tap GrillSlot1");
        Assert.Contains("Plate1Food: sprite=Burger", game.Do("show Plate1"));
        game.Do("tap Plate1", "wait 3");
        Assert.Contains("text=\"20/30\"", game.Do("show HUDProgress"));
        Assert.Contains("text=\"2\"", game.Do("show HUDValue"));

        // A cheeseburger with a cola, then a lettuce burger (the lettuce forwarded by the board).
        game.Do("tap BunMaker", "tap PattyMaker", "wait 3.2", "tap GrillSlot1", "tap CheeseMaker", "tap Plate1", "tap SodaSlot1",
            "wait 2", "tap BunMaker", "tap PattyMaker", "tap LettuceMaker", "tap Board1", "wait 3.2", "tap GrillSlot1");
        Assert.Contains("Plate1Food: sprite=LettuceBurger", game.Do("show Plate1"));
        string end = game.Do("tap Plate1", "wait 5");
        Assert.Contains("-------------< Win Game >---------------\n-> Win 80\ncurrencyCount_Coin = 130", end);
        Assert.Contains("RewardRowCount: text=\"80\"", game.Do("show WinPanel"));
        game.Do("click WinContinue");
        Assert.Contains("WinPanel: image=Panel (inactive)", game.Do("show Map"));
        Assert.Contains("CoinCounterText: text=\"130\"", game.Do("show CoinCounter"));
        // The item plays its next level now, and its guests come.
        Assert.Contains("Start:Main:Levels_Burger:1", game.Do("click MapItem1", "wait 1"));
        game.Do("wait 2");
        Assert.StartsWith("CheeseBurger", LevelPlay.Guests(game)[0]);
    }

    [Fact]
    public void TimedLevelIsJudgedByDishesAndOffersExtraTime()
    {
        var game = LevelPlay.Open(2);
        Assert.Contains("text=\"0:30\"", game.Do("wait 1", "show HUDValue"));
        game.Do("tap FriesMaker", "wait 6", "tap FryerSlot1", "tap SodaSlot1", "wait 2");
        Assert.Contains("text=\"2/5\"", game.Do("show HUDProgress"));
        Assert.Contains("text=\"0:22\"", game.Do("show HUDValue"));

        string end = game.Do("wait 24");
        Assert.Contains("-----------< end Time >-----------", end);
        Assert.Contains("-------------< Lose Game >---------------", end);
        string chance = game.Do("show ChancePanel");
        Assert.Contains("ChancePanel: active", chance);
        Assert.Contains("ChanceTitle: text=\"30 more seconds for 5 Gem?\"", chance);
        // The offer pauses the game.
        Assert.Contains("text=\"0:00\"", game.Do("wait 2", "show HUDValue"));

        Assert.Contains("currencyCount_Gem = 5", game.Do("click ChanceAccept"));
        Assert.Contains("text=\"0:30\"", game.Do("show HUDValue"));
        // The three last waves come again: the guest with fries and a cola, who had left, is back.
        Assert.Contains("-> Left Buyer", game.Do("wait 8"));
        Assert.Contains(LevelPlay.Guests(game), g => g.StartsWith("Fries+Cola ") && LevelPlay.Patience(g) is > 0.5f and < 1);

        end = game.Do("wait 25");
        Assert.Contains("-------------< Lose Game >---------------", end);
        Assert.Contains("-> Game Over 25\ncurrencyCount_Coin = 75", game.Do("click ChanceDecline"));
        Assert.Contains("RewardRowCount: text=\"25\"", game.Do("show LosePanel"));
        game.Do("click LoseContinue");
        Assert.Contains("CoinCounterText: text=\"75\"", game.Do("show CoinCounter"));
    }

    [Fact]
    public void ConsentLevelPaysTwoForQuickServiceAndOneForSlow()
    {
        var game = LevelPlay.Open(3);
        Assert.Contains("text=\"0/4\"", game.Do("wait 1", "show HUDProgress"));
        game.Do("tap BunMaker", "tap PattyMaker", "tap FriesMaker", "wait 5");
        Assert.Contains("Consent1: sprite=Heart\n", game.Do("show Buyer"));
        game.Do("tap GrillSlot1", "tap Plate1", "tap FryerSlot1", "wait 2");
        Assert.Contains("text=\"4/4\"", game.Do("show HUDProgress"));

        // The cola guest waits past half its patience: one heart is gone, one consent is left to earn.
        game.Do("wait 16");
        Assert.Contains(LevelPlay.Guests(game), g => g.StartsWith("Cola ") && LevelPlay.Patience(g) < 0.5f);
        Assert.Contains("Consent1: sprite=Heart (inactive)\n    Buyer/Guest(Clone)/Consent2: sprite=Heart\n", game.Do("show Buyer"));
        game.Do("tap SodaSlot1", "wait 2");
        Assert.Contains("text=\"5/4\"", game.Do("show HUDProgress"));
        Assert.Contains("-------------< Win Game >---------------", game.Do("wait 4"));
    }

    [Fact]
    public void MachinesCookBurnAndThrowAway()
    {
        var game = LevelPlay.Open(1);
        // The soda machine makes its colas by itself.
        Assert.Equal(2, Regex.Matches(game.Do("wait 3", "show Soda"), @"Food\(Clone\): sprite=Cola\n").Count);

        // The grill at its second upgrade level cooks in 3 s (4 s at the first).
        game.Do("tap PattyMaker", "wait 2.8");
        string grill = game.Do("show GrillSlot1");
        Assert.Contains("Food(Clone): sprite=RawPatty", grill);
        Assert.Contains("GrillSlot1Cook: sprite=Bar size=0.9", grill);
        game.Do("wait 0.3");
        Assert.Contains("Food(Clone): sprite=Patty", game.Do("show GrillSlot1"));
        Assert.DoesNotContain("Send Trash", game.Do("doubletap GrillSlot1"));
        Assert.Contains("Food(Clone): sprite=Patty", game.Do("show GrillSlot1"));

        // It burns 6 s after it is cooked; burned food goes with a double tap.
        Assert.Contains("Food(Clone): sprite=Patty", game.Do("wait 5.5", "show GrillSlot1"));
        Assert.Contains("-> Burned Food", game.Do("wait 0.5"));
        Assert.Contains("Food(Clone): sprite=BurnedPatty\n", game.Do("show GrillSlot1"));
        Assert.Contains("-> Send Trash", game.Do("doubletap GrillSlot1"));
        Assert.Contains("Food(Clone): sprite=BurnedPatty (inactive)", game.Do("show GrillSlot1"));
    }

    [Fact]
    public void PlatesTakeFoodByTheRules()
    {
        var game = LevelPlay.Open(1);
        game.Do("wait 1");
        // The bun comes first; one bun a plate.
        game.Do("tap CheeseMaker");
        Assert.Equal(2, Regex.Matches(game.Do("show Plates"), @"Food: sprite=none \(inactive\)").Count);
        game.Do("tap BunMaker", "wait 0.3", "tap BunMaker", "wait 0.3", "tap BunMaker");
        string plates = game.Do("show Plates");
        Assert.Contains("Plate1Food: sprite=Bun\n", plates);
        Assert.Contains("Plate2Food: sprite=Bun\n", plates);

        // Cheese and lettuce never share a plate: the board forwards its lettuce to the other one.
        game.Do("tap CheeseMaker", "tap LettuceMaker", "tap Board1");
        plates = game.Do("show Plates");
        Assert.Contains("Plate1Food: sprite=BunCheese", plates);
        Assert.Contains("Plate2Food: sprite=BunLettuce", plates);
        Assert.Contains("Board1Food: sprite=Lettuce (inactive)", game.Do("show Board1"));

        // The third food fills the plate; the board keeps what no plate takes.
        game.Do("tap PattyMaker", "wait 3.2", "tap GrillSlot1");
        Assert.Contains("Plate1Food: sprite=CheeseBurger", game.Do("show Plates"));
        game.Do("tap LettuceMaker", "tap Board1");
        Assert.Contains("Board1Food: sprite=Lettuce\n", game.Do("show Board1"));
        Assert.DoesNotContain("Exception", game.Do("wait 0.1"));

        // A double tap throws a plate away.
        Assert.Contains("-> Send Trash", game.Do("doubletap Plate2"));
        plates = game.Do("show Plates");
        Assert.Contains("Plate2Food: sprite=BunLettuce (inactive)", plates);
        Assert.Contains("Plate1Food: sprite=CheeseBurger\n", plates);
    }

    [Fact]
    public void GuestsLoseTheirPatienceUnlessHeld()
    {
        var game = LevelPlay.Open(1);
        // With nobody in yet there is no one to hold.
        Assert.Contains("GameAnalytics design: PowerUp_01", game.Do("wait 0.55", "click PowerUp01"));
        // Only a waiting guest is held: the first, still walking in, goes on to its seat.
        game.Do("wait 0.95", "click PowerUp01", "wait 10.5");
        Assert.Contains("Guest(Clone): active at (0, 6)", game.Do("show Guest(Clone)"));
        Assert.All(LevelPlay.Guests(game), g => Assert.InRange(LevelPlay.Patience(g), 0.5f, 0.8f));
        Assert.Contains("GameAnalytics design: PowerUp_02", game.Do("click PowerUp02"));
        Assert.Equal(new[] { "Burger 1", "CheeseBurger+Cola 1" }, LevelPlay.Guests(game));
        game.Do("wait 4");
        Assert.Equal(new[] { "Burger 1", "CheeseBurger+Cola 1" }, LevelPlay.Guests(game));
        game.Do("wait 3");
        Assert.All(LevelPlay.Guests(game), g => Assert.InRange(LevelPlay.Patience(g), 0.8f, 0.99f));

        // Angry at the end of their patience, they leave and are lost.
        Assert.DoesNotContain("-> Left Buyer", game.Do("wait 19"));
        Assert.Equal(2, Regex.Matches(game.Do("wait 3"), "-> Left Buyer").Count);
        Assert.Contains("text=\"1\"", game.Do("show HUDValue"));
    }

    [Fact]
    public void DishesServedCloseTogetherMakeACombo()
    {
        var game = LevelPlay.Open(2);
        game.Do("wait 1", "tap FriesMaker", "wait 6", "tap FryerSlot1", "tap SodaSlot1", "wait 2");
        string combo = game.Do("show Combo");
        Assert.Contains("ComboStar2: image=Star\n", combo);
        Assert.Contains("ComboStar3: image=Star hidden", combo);
        Assert.Contains("ComboTimer: image=Clock fill=0.", combo);
        // Its timer runs out 2 s after the last dish: two dishes pay rewards[1], once.
        string paid = game.Do("wait 3");
        Assert.Single(Regex.Matches(paid, "Add Comboooo"));
        Assert.Contains("--------Add Comboooo ---> 10", paid);
        Assert.Contains("ComboStar1: image=Star hidden", game.Do("show Combo"));
    }
}
