// Jobs 14-19 (map travel, currencies, achievements, shop, prize wheel, rewarded ads), played through
// the host as a player does, and the rules they rest on.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests;

/// The saved game between two starts: written as a player's earlier game left it, or edited the way
/// time away would change it.
static class Saved
{
    /// <summary>
    /// Writes a new prefs file holding only the given strings object, so a game can start as if an
    /// earlier one had left those values.
    /// </summary>
    public static string With(string strings)
    {
        string prefs = Play.NewPrefs();
        File.WriteAllText(prefs, "{\"strings\":" + strings + "}");
        return prefs;
    }

    /// <summary>
    /// Loads the whole prefs file as JSON, lets the caller change it and writes it back. Every
    /// caller quits the game first, so the file holds what the game last saved.
    /// </summary>
    public static void Edit(string prefs, Action<JObject> change)
    {
        JObject saved = JObject.Parse(File.ReadAllText(prefs));
        change(saved);
        File.WriteAllText(prefs, saved.ToString());
    }

    /// Moves the energy meter's saved time back: the player was away that long.
    public static void AwayFromEnergy(string prefs, double seconds) => Edit(prefs, j =>
        j["strings"]["Time"] = JsonConvert.SerializeObject(
            JsonConvert.DeserializeObject<DateTime>((string)j["strings"]["Time"]).AddSeconds(-seconds)));
}

public class MetaTests
{
    [Fact]
    public void TravelNeedsKeysAndLoadsTheMap()
    {
        // A new game has 10 gems, and each conversion turns 5 gems into one key. With 15 saved
        // gems, the three clicks below give exactly the three keys that travel needs.
        var game = Play.Start(Saved.With("{\"currencyCount_Gem\":\"15\"}"));
        var travel = game.Do("wait 0.2", "click NextMapSign", "wait 0.6", "show TravelPanel");
        Assert.Contains("TravelPanel: active", travel);
        Assert.Contains("TravelTitle: text=\"Beach\"", travel);
        Assert.Contains("TravelMap: image=Beach", travel);
        Assert.Contains("TravelKeys: text=\"0/3\"", travel);
        // With 0/3 keys the Go button stays off, and the host reports the click as not
        // interactable.
        Assert.Contains("not interactable", game.Do("click TravelGo"));
        Assert.Contains("TravelPanel: inactive", game.Do("click TravelClose", "show TravelPanel"));

        game.Do("click ConvertButton", "click ConvertButton", "click ConvertButton");
        travel = game.Do("click NextMapSign", "wait 0.6", "show TravelPanel");
        Assert.Contains("TravelKeys: text=\"3/3\"", travel);
        // With 3/3 keys Go loads the next map scene, Map2.
        Assert.Contains("LoadScene Map2", game.Do("click TravelGo"));
    }

    [Fact]
    public void ConverterSpendsRefusesWhenShortAndBalancesLast()
    {
        var prefs = Play.NewPrefs();
        var game = Play.Start(prefs);
        // Two conversions at 5 gems each use up the starting 10 and give 2 keys.
        var log = game.Do("wait 0.2", "click ConvertButton", "click ConvertButton");
        Assert.Contains("currencyCount_Gem = 0", log);
        Assert.Contains("currencyCount_Key = 2", log);
        Assert.Contains("MessagePanel: inactive", game.Do("show MessagePanel"));

        // The third click has no gems to spend: no currency changes, and the message panel offers
        // the shop instead.
        var refused = game.Do("click ConvertButton", "show MessagePanel");
        Assert.DoesNotContain("currencyCount_", refused);
        Assert.Contains("MessagePanel: active", refused);
        Assert.Contains("MessageText: text=\"Not enough Gem: open the shop?\"", refused);
        Assert.Contains("MessagePanel: inactive", game.Do("click MessageSubmit", "show MessagePanel"));
        game.Do("quit");

        // Both counts survive the quit and show on the map after a restart.
        var again = Play.Start(prefs);
        var map = again.Do("wait 0.2", "show GemCounter", "show KeyCounter");
        Assert.Contains("GemCounterText: text=\"0\"", map);
        Assert.Contains("KeyCounterText: text=\"2\"", map);
    }

    [Fact]
    public void AchievementProgressClaimAndFinish()
    {
        var game = Play.Start();
        // Three progress steps reach the first goal of 3, which pays a reward of 20.
        game.Do("wait 0.2", "click AchievementTest", "click AchievementTest", "click AchievementTest");
        var panel = game.Do("click AchievementButton", "show AchievementPanel");
        Assert.Contains("AchievementTitle: text=\"Waiter\"", panel);
        Assert.Contains("AchievementValue: text=\"3/3\"", panel);
        Assert.Contains("AchievementReward: text=\"20\"", panel);
        Assert.Contains("AchievementClaim: image=Claim button=on", panel);

        // Claiming adds the 20 coins to the starting 50, giving 70, and moves to the next goal of
        // 10. The value then reads 10/3, the bar is 3/10 = 0.3, and the reward type changes to
        // gems.
        Assert.Contains("currencyCount_Coin = 70", game.Do("click AchievementClaim"));
        panel = game.Do("show AchievementPanel");
        Assert.Contains("AchievementValue: text=\"10/3\"", panel);
        Assert.Contains("AchievementBar: image=Bar fill=0.3", panel);
        Assert.Contains("AchievementRewardType: image=Gem", panel);
        // Once the close button is left out, no button is on: claim stays off until the new goal
        // is met.
        Assert.DoesNotContain("button=on", panel.Replace("AchievementClose: image=Close button=on", ""));

        for (int i = 0; i < 7; i++) game.Do("click AchievementTest");
        // Seven more steps reach 10, and claiming gives 12 gems: the starting 10 plus a reward of
        // 2.
        Assert.Contains("currencyCount_Gem = 12", game.Do("click AchievementClaim"));
        panel = game.Do("show AchievementPanel");
        Assert.Contains("AchievementCompleted: image=Check\n", panel);
        // With the last goal finished, further steps and claims change no currency.
        Assert.DoesNotContain("currencyCount_", game.Do("click AchievementTest", "click AchievementClaim"));
    }

    [Fact]
    public void ShopListsItemsAndOnlyAPaidPurchaseCredits()
    {
        var game = Play.Start();
        // Pack 2 costs 50000, gives 60 gems and 500 coins, and alone carries the best-selling
        // badge; pack 1 has no second reward.
        var shop = game.Do("wait 0.2", "click ShopButton", "show ShopPanel");
        Assert.Contains("ShopIcon2: image=gem_pack_big", shop);
        Assert.Contains("ShopPrice2: text=\"50000 تومان \"", shop);
        Assert.Contains("ShopReward2aCount: text=\"60\"", shop);
        Assert.Contains("ShopReward2bCount: text=\"500\"", shop);
        Assert.Contains("ShopBest2: image=BestSelling\n", shop);
        Assert.Contains("ShopBest1: image=BestSelling (inactive)", shop);
        Assert.Contains("ShopReward1b: image=none (inactive)", shop);

        // The host will not set GameManager.Test, and a purchase the payment library does not
        // report as paid credits nothing.
        Assert.Contains("read-only", game.Do("set GameManager.Test true"));
        Assert.DoesNotContain("currencyCount_", game.Do("click ShopBuy2", "wait 0.2"));

        // Marking the next purchase as paid credits the pack: gems 10 + 60 = 70, coins 50 + 500 =
        // 550. The analytics business event carries the price as its amount.
        Bazaar.Poolakey.Payment.NextPurchasePaid = true;
        var paid = game.Do("click ShopBuy2", "wait 0.2");
        Assert.Contains("currencyCount_Gem = 70", paid);
        Assert.Contains("currencyCount_Coin = 550", paid);
        Assert.Contains("GameAnalytics business: USD 50000", paid);
        Assert.DoesNotContain("GemCounterText: text=\"70\"", game.Do("show GemCounter"));   // counting up
        Assert.Contains("GemCounterText: text=\"70\"", game.Do("wait 2", "show GemCounter"));
    }

    [Fact]
    public void WheelFreeSpinRollsAndTheRewardFliesIn()
    {
        var game = Play.Start();
        // The first spin is free, and opening the wheel sends a design event.
        var wheel = game.Do("wait 0.2", "click SpinerButton", "show SpinerPanel");
        Assert.Contains("SpinerPanel: active", wheel);
        Assert.Contains("SpinButtonText: text=\"رایگان\"", wheel);
        Assert.Contains("GameAnalytics design: Spiner:Show", wheel);

        // One second in, the wheel is still turning and its button is off.
        var spin = game.Do("click SpinButton", "wait 1", "show SpinButton");
        Assert.Contains("Spin\n", spin);
        Assert.Contains("image=Spin button=off", spin);
        // With the default seed of 1, the wheel stops on item 3 by 4.1 seconds and marks it
        // claimed, and the next spin needs a video.
        var rolled = game.Do("wait 3.1", "show SpinItem3", "show SpinButton");
        Assert.Contains("SpinItem3Claimed: image=Check\n", rolled);
        Assert.Contains("SpinButtonText: text=\"ویدیو\"", rolled);
        Assert.DoesNotContain("currencyCount_Energy", rolled);
        // The energy reward is credited only after the fly-in, within two more seconds, taking the
        // starting 5 to 6.
        Assert.Contains("currencyCount_Energy = 6", game.Do("wait 2"));
    }

    [Fact]
    public void WheelVideoSpinsUntilAllClaimedThenWaitsForItsPeriod()
    {
        var prefs = Play.NewPrefs();
        var game = Play.Start(prefs);
        game.Do("wait 0.2", "click SpinerButton", "click SpinButton", "wait 5");
        // The video drives the spin button itself: hidden while the spin it paid for rolls.
        var log = game.Do("click SpinButton", "wait 1", "show SpinButton");
        Assert.Contains("SpinButton: inactive at", log);
        log += game.Do("wait 4");
        // These four video spins, with the free spin and the first video spin, make six spins, one
        // for each slice, so every slice ends up claimed.
        for (int i = 0; i < 4; i++) log += game.Do("click SpinButton", "wait 5");
        Assert.Contains("onRewardedAd rewarded", log);
        Assert.Contains("Error: Not Found Shower", log);   // the FastCook slice: no counter, credited at once
        var wheel = game.Do("show SpinerPanel");
        // With every slice claimed, the spin button is hidden.
        Assert.Contains("SpinButton: image=Spin button=on (inactive)", wheel);
        Assert.Equal(6, wheel.Split("Claimed: image=Check\n").Length - 1);
        Assert.Contains("SpinerButtonTimer: text=\"تکمیله\"", game.Do("click SpinClose", "wait 0.1", "show SpinerButton"));
        game.Do("quit");

        var again = Play.Start(prefs);
        wheel = again.Do("wait 0.2", "click SpinerButton", "show SpinerPanel");
        Assert.Contains("SpinButton: image=Spin button=on (inactive)", wheel);
        // After a restart the wheel waits an hour, so the timer reads between 00:59:00 and
        // 01:00:00.
        Assert.Matches("SpinTimer: text=\"(00:59:[0-9]{2}|01:00:00)\"", wheel);
        again.Do("quit");

        // SpinTimer is saved as ticks. Moving it back 3601 seconds lets the hour pass, so the
        // wheel resets: the spin is free again and no slice is claimed.
        Saved.Edit(prefs, j => j["strings"]["SpinTimer"] =
            (long.Parse((string)j["strings"]["SpinTimer"]) - TimeSpan.FromSeconds(3601).Ticks).ToString());
        var later = Play.Start(prefs);
        wheel = later.Do("wait 0.2", "click SpinerButton", "show SpinerPanel");
        Assert.Contains("SpinButtonText: text=\"رایگان\"", wheel);
        Assert.DoesNotContain("Claimed: image=Check\n", wheel);
    }

    [Fact]
    public void DailyAdPaysUpToItsLimitAndStartsAgainOnANewDay()
    {
        var prefs = Play.NewPrefs();
        var game = Play.Start(prefs);
        Assert.Contains("DailyAdCount: text=\"2/2\"", game.Do("wait 0.2", "show DailyAd"));
        // Each of the two daily ads pays 25 coins, taking the starting 50 to 75.
        var watched = game.Do("click DailyAd", "wait 0.1", "show DailyAd");
        Assert.Contains("onRewardedAd rewarded", watched);
        Assert.Contains("currencyCount_Coin = 75", watched);
        Assert.Contains("DailyAdCount: text=\"1/2\"", watched);
        // After the second ad the count is 0/2 and the ad is hidden, and it stays hidden after a
        // restart on the same day.
        watched = game.Do("click DailyAd", "wait 0.1", "show DailyAd");
        Assert.Contains("DailyAd: inactive", watched);
        Assert.Contains("DailyAdCount: text=\"0/2\"", watched);
        game.Do("quit");

        var sameDay = Play.Start(prefs);
        Assert.Contains("DailyAd: inactive", sameDay.Do("wait 0.2", "show DailyAd"));
        sameDay.Do("quit");

        // DayDailyAd holds a day of the month. Today % 28 + 1 is never today: day 5 gives 6, day
        // 28 gives 1 and day 31 gives 4, so the next start counts as a new day.
        Saved.Edit(prefs, j => j["ints"]["DayDailyAd"] = DateTime.Now.Day % 28 + 1);
        var nextDay = Play.Start(prefs);
        var ad = nextDay.Do("wait 0.2", "show DailyAd");
        Assert.Contains("DailyAd: active", ad);
        Assert.Contains("DailyAdCount: text=\"2/2\"", ad);
    }
}
