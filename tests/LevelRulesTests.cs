/*
 * Plays levels through the text host as a player would, and checks the rules that end or extend a
 * game: a broken rule or a lost guest with its paid second chance, auto delivery, unlock effects,
 * leaving for the map, serving order, combo rewards and boosters. Each test gets its own game from
 * LevelPlay.Open and sends commands with Do. Do returns the log written meanwhile, and the asserts
 * look for substrings of that log and of `show` dumps of named objects. The wait times fall
 * between the game's cook, burn, patience and combo deadlines, so a changed timer can move an
 * assertion to the other side.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests;

public class LevelRulesTests
{
    [Fact]
    public void BrokenRuleOffersAnotherChance()
    {
        // Map item 4 opens the level with rules, where throwing a filled plate away counts as a
        // broken rule and ends the game at once.
        var game = LevelPlay.Open(4);
        // The bun gives Plate1 something to throw away. Double-tapping an empty plate breaks no
        // rule, as the last test shows.
        game.Do("wait 1", "tap BunMaker");
        Assert.Contains("-> Send Trash\n------------< Game Over >-------------", game.Do("doubletap Plate1"));
        string chance = game.Do("show ChancePanel");
        Assert.Contains("ChancePanel: active", chance);
        Assert.Contains("ChanceTitle: text=\"A rule was broken! Go on for 5 Gem?\"", chance);
        // The balance starts at 10 and each chance costs 5, so after two paid chances it is 0 and
        // the third cannot be paid.
        Assert.Contains("ChanceBalance: text=\"10\"", chance);

        // Paying goes on; the second time leaves no gems, and the third brings the buy prompt.
        Assert.Contains("currencyCount_Gem = 5", game.Do("click ChanceAccept"));
        Assert.Contains("ChancePanel: inactive", game.Do("show ChancePanel"));
        game.Do("tap BunMaker", "doubletap Plate1");
        Assert.Contains("currencyCount_Gem = 0", game.Do("click ChanceAccept"));
        game.Do("tap BunMaker", "doubletap Plate1", "click ChanceAccept");
        // Accepting with too few gems brings up the shop prompt and leaves the offer open, so it
        // can still be declined.
        Assert.Contains("MessageText: text=\"Not enough Gem: open the shop?\"", game.Do("show MessagePanel"));
        Assert.Contains("ChancePanel: active", game.Do("show ChancePanel"));

        // Declining ends the level with a coin reward of 0.
        Assert.Contains("-> Game Over 0", game.Do("click ChanceDecline"));
        Assert.Contains("LosePanel: active", game.Do("show LosePanel"));
    }

    [Fact]
    public void LostGuestLevelOffersThreeMoreGuests()
    {
        var game = LevelPlay.Open(1);
        // Map item 1 counts guests, starting at 3. After 60 s with nobody served, all three have
        // left and the level is lost.
        string lost = game.Do("wait 60");
        Assert.Equal(3, Regex.Matches(lost, "-> Left Buyer").Count);
        Assert.Contains("-------------< Lose Game >---------------", lost);
        Assert.Contains("ChanceTitle: text=\"Three more guests for 5 Gem?\"", game.Do("show ChancePanel"));

        // Do takes several commands and returns their joined output. Here the HUD counter is back
        // to three guests.
        var accepted = game.Do("click ChanceAccept", "show HUDValue");
        Assert.Contains("currencyCount_Gem = 5", accepted);
        Assert.Contains("text=\"3\"", accepted);
        game.Do("wait 6");
        // Six seconds on, the new guests order what the level's first two guests ordered. Split
        // keeps only the orders and drops the patience.
        Assert.Equal(new[] { "Burger", "CheeseBurger+Cola" }, LevelPlay.Guests(game).Select(g => g.Split(' ')[0]));
        // Losing again brings the offer back, and declining it pays 0.
        Assert.Contains("-------------< Lose Game >---------------", game.Do("wait 60"));
        Assert.Contains("-> Game Over 0", game.Do("click ChanceDecline"));
    }

    [Fact]
    public void AutoDeliveryServesAGuestASecondAfterSitting()
    {
        // The flag is set before the map item is clicked, so the level starts with auto delivery
        // already on.
        var game = LevelPlay.Open(2, before: "set LevelController.autoDelivery true");
        // The colas were made before anyone came; nobody taps.
        Assert.Contains("text=\"0/5\"", game.Do("wait 4.5", "show HUDProgress"));
        // The cola guest is served without a tap between 4.5 s and 7 s after the level opens.
        Assert.Contains("text=\"1/5\"", game.Do("wait 2.5", "show HUDProgress"));
        // A guest with no open order gives a string that starts with a space.
        Assert.Contains(LevelPlay.Guests(game), g => g.StartsWith(" ")); // the cola guest, served
    }

    [Fact]
    public void NewSlotsAndPlatesShowTheUnlockEffectOnce()
    {
        var game = LevelPlay.Open(1);
        // The log names GrillSlot2 the first time the level unlocks it. The dump then counts two
        // unlock effect clones.
        Assert.Contains("GrillSlot2\n", game.Do("wait 1.6"));
        Assert.Equal(2, Regex.Matches(game.Do("show EffectManager"), @"UnlockEffect\(Clone\): particles").Count);
        Assert.Contains("UnlockEffect(Clone): active at (-2.7, -2.5) particles", game.Do("show UnlockEffect(Clone)"));

        game.Do("click HomeButton", "click MapItem1");
        var again = game.Do("wait 1.6");
        // Reopening starts the same level (index 0), but the unlock is neither logged nor shown a
        // second time.
        Assert.Contains("Start:Main:Levels_Burger:0", again);
        Assert.DoesNotContain("GrillSlot2\n", again);
        Assert.DoesNotContain("particles", game.Do("show EffectManager"));
    }

    [Fact]
    public void HomeReturnsToTheMapAndTheLevelStartsAfresh()
    {
        var game = LevelPlay.Open(1);
        // A dish served, its combo still running, and a bun on the plate.
        game.Do("wait 2", "tap BunMaker", "tap PattyMaker", "wait 3.2", "tap GrillSlot1", "tap Plate1", "wait 1.5", "tap BunMaker");
        game.Do("click HomeButton");
        Assert.Contains("MapScreen: active", game.Do("show MapScreen"));
        Assert.Contains("Level: inactive", game.Do("show Level"));
        // Leaving also switches the music to the map's.
        Assert.Contains("playing=Map", game.Do("show SoundController"));

        game.Do("click MapItem1", "wait 1");
        // Plate1 is empty again, the guest count is back to 3, and a single Burger guest comes
        // first.
        Assert.Contains("Plate1Food: sprite=Bun (inactive)", game.Do("show Plate1"));
        Assert.Contains("text=\"3\"", game.Do("show HUDValue"));
        Assert.Equal(new[] { "Burger" }, LevelPlay.Guests(game).Select(g => g.Split(' ')[0]));
        // The old combo would pay within these 2 s if it had survived leaving the level.
        Assert.DoesNotContain("Add Comboooo", game.Do("wait 2"));
        Assert.Contains("text=\"0/30\"", game.Do("show HUDProgress"));
    }

    [Fact]
    public void GuestsAreServedLongestWaitingFirst()
    {
        var game = LevelPlay.Open(2);
        // These waits make the cola guest the one who has waited longest when the power-up is
        // clicked.
        game.Do("wait 7.4", "tap FriesMaker", "wait 3.16", "tap FryerSlot1", "wait 1.36");
        // The first power-up holds the guest who waited longest (the cola guest), and only that one.
        game.Do("click PowerUp01", "wait 0.08");
        var guests = LevelPlay.Guests(game);
        Assert.Contains("Cola 1", guests);
        // The fries-and-cola guest is not held and keeps losing patience.
        Assert.Contains(guests, g => g.StartsWith("Fries+Cola ") && LevelPlay.Patience(g) < 1);

        // After the hold the other guest has waited longer and gets the cola; serving gives patience back.
        game.Do("wait 5.9");
        // The fries-and-cola guest's patience, read just before the cola is served.
        float before = LevelPlay.Patience(LevelPlay.Guests(game).Single(g => g.StartsWith("Fries+Cola ")));
        game.Do("tap SodaSlot1", "wait 0.96");
        guests = LevelPlay.Guests(game);
        Assert.Contains(guests, g => g.StartsWith("Cola "));
        // The cola went to the guest who had waited longer, not to the cola-only guest, and raised
        // that guest's patience by more than 0.05.
        Assert.True(LevelPlay.Patience(guests.Single(g => g.StartsWith("Fries "))) > before + 0.05f);

        // The soda machine sends its next cola by itself as soon as it is ready.
        game.Do("wait 1.7");
        // 1.7 s later the machine has sent the next cola without a tap, and no guest still waits
        // for a cola.
        Assert.DoesNotContain(LevelPlay.Guests(game), g => g.Contains("Cola"));
    }

    [Fact]
    public void ComboAtItsCapPaysTheTopRewardOnce()
    {
        // Freeze combo on: 4 s between dishes. The fifth comes 3.6 s after the fourth, so the timer runs
        // out within the cap's second.
        var game = LevelPlay.Open(2, before: "set LevelController.frezeCombo true");
        game.Do("wait 1", "tap BunMaker", "wait 6.36", "tap FriesMaker", "wait 3.16", "tap FryerSlot1", "wait 2.96",
            "tap SodaSlot1", "wait 0.06", "tap FriesMaker", "wait 0.06", "tap PattyMaker", "wait 2.96", "tap FryerSlot1",
            "wait 0.16", "tap GrillSlot1", "wait 3.2", "tap Plate1", "wait 0.66");
        // Five dishes are served; the last one, a burger, goes out 0.66 s before the combo is
        // read.
        string combo = game.Do("show Combo");
        Assert.Contains("ComboFreezeStar5: image=IceStar\n", combo);
        // With freeze on, the stars and the clock show ice images.
        Assert.Contains("ComboTimer: image=IceClock fill=0.", combo);
        string paid = game.Do("wait 2.3");
        Assert.Single(Regex.Matches(paid, "Add Comboooo"));
        // Five dishes pay 30, exactly once, within the 2.3 s wait.
        Assert.Contains("--------Add Comboooo ---> 30", paid);
    }

    [Fact]
    public void BoostersCookAtOnceKeepFoodAndDoubleTheCoins()
    {
        var game = LevelPlay.Open(1, before: new[] { "set LevelController.fastCock true", "set LevelController.notBurn true",
            "set LevelController.doubleCoin true" });
        // With fast cooking the patty is done 0.1 s after it lands on GrillSlot1.
        game.Do("wait 1", "tap BunMaker", "tap PattyMaker", "wait 0.1");
        string grill = game.Do("show GrillSlot1");
        Assert.Contains("Food(Clone): sprite=Patty", grill);
        Assert.Contains("GrillSlot1NotBurn: sprite=Bar size=1x0.2\n", grill);
        Assert.DoesNotContain("Burned", game.Do("wait 10"));
        // Without no-burn the patty, long past its burn time, burns at once.
        game.Do("set LevelController.notBurn false");
        // Ten seconds is well past burn time, so turning no-burn off burns the patty within 0.1 s.
        Assert.Contains("-> Burned Food", game.Do("wait 0.1"));

        // The burned patty still fills GrillSlot1, so the next patty cooks on GrillSlot2. With
        // doubled coins this one burger reaches 30/30; in LevelTests the same burger without
        // boosters reaches 20/30.
        game.Do("tap PattyMaker", "wait 0.1", "tap GrillSlot2", "tap Plate1", "wait 1.5");
        Assert.Contains("text=\"30/30\"", game.Do("show HUDProgress"));
    }

    [Fact]
    public void OnlyRealBreaksOfTheRulesCount()
    {
        var game = LevelPlay.Open(4);
        // An empty plate throws nothing away; burning food and losing a guest break the rules.
        Assert.DoesNotContain("Game Over", game.Do("wait 1", "doubletap Plate1"));
        Assert.Contains("ChancePanel: inactive", game.Do("show ChancePanel"));
        // 9.2 s covers cooking and then burning, and the burned patty ends the game.
        Assert.Contains("-> Burned Food\n------------< Game Over >-------------", game.Do("tap PattyMaker", "wait 9.2"));
        game.Do("click ChanceAccept");
        // After the paid chance, the guest goes unserved for 18 s and leaves, which also breaks a
        // rule.
        Assert.Contains("-> Left Buyer\n------------< Game Over >-------------", game.Do("wait 18"));
        Assert.Contains("ChancePanel: active", game.Do("show ChancePanel"));

        // Without rules the same is just play.
        game = LevelPlay.Open(1);
        // Level 1 has no rules, so throwing away, burning and losing guests are only logged.
        string play = game.Do("wait 1", "tap BunMaker", "doubletap Plate1", "tap PattyMaker", "wait 9.2");
        Assert.Contains("-> Send Trash", play);
        Assert.Contains("-> Burned Food", play);
        Assert.DoesNotContain("Game Over", play);
        Assert.Contains("ChancePanel: inactive", game.Do("show ChancePanel"));
    }
}
