// Jobs 20-25 (energy, game center, delayed buttons, camera, sound, saving), played through the host
// as a player does, and the rules they rest on.
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests;

/// <summary>
/// Each test starts its own game through Play.Start with a fresh prefs file, so saved state passes
/// between games only where a test reuses the same file.
/// </summary>
public class MetaSystemsTests
{
    [Fact]
    public void PlayingUsesEnergyAndOneComesBackEachPeriod()
    {
        var game = Play.Start();
        // Starting a level costs one energy, so the meter goes from a full five to 4.
        Assert.Contains("currencyCount_Energy = 4", game.Do("wait 0.2", "click MapItem1", "wait 0.6"));
        Assert.Contains("Level: active", game.Do("show Level"));
        // The countdown reads 00:19 just after the spend, so one energy comes back about twenty
        // seconds later; the 20-second wait below is enough to see the meter full again.
        Assert.Contains("EnergyTimer: inactive (parent) at (690, 1780) text=\"00:19\"", game.Do("show EnergyTimer"));
        var back = game.Do("wait 20", "show EnergyTimer");
        Assert.Contains("currencyCount_Energy = 5", back);
        Assert.Contains("text=\"پر\"", back);
    }

    [Fact]
    public void OutOfEnergyNothingStartsAndTheVideoRefills()
    {
        var game = Play.Start();
        game.Do("wait 0.2");
        // Five uses through the debug menu empty the meter, and the energy panel opens by itself
        // with the video counter at 3/3.
        for (int i = 0; i < 5; i++) game.Do("menu Energy Use");
        var page = game.Do("show EnergyPanel");
        Assert.Contains("EnergyPanel: active", page);
        Assert.Contains("EnergyVideoCount: text=\"3/3\"", page);

        // With no energy, clicking a map item changes no currency (no currencyCount_ line is
        // printed) and the level stays hidden.
        var refused = game.Do("click MapItem1", "wait 0.6", "show Level");
        Assert.DoesNotContain("currencyCount_", refused);
        Assert.Contains("Level: inactive", refused);

        // Watching the video within three seconds puts the meter back to 5, hides the panel and
        // shows the full text on the timer.
        var refilled = game.Do("click EnergyVideo", "wait 3", "show EnergyPage", "show EnergyTimer");
        Assert.Contains("currencyCount_Energy = 5", refilled);
        Assert.Contains("EnergyPanel: image=Panel (inactive)", refilled);
        Assert.Contains("EnergyTimer: active at (690, 1780) text=\"پر\"", refilled);
    }

    [Fact]
    public void TimeAwayRefillsUpToCapacity()
    {
        var prefs = Play.NewPrefs();
        var game = Play.Start(prefs);
        // Three uses leave 2 of 5, and quitting saves the Time value that the meter counts its
        // periods from.
        game.Do("wait 0.2", "menu Energy Use", "menu Energy Use", "menu Energy Use", "quit");

        // Moving the saved time back 25 seconds covers one twenty-second period, so 2 becomes 3 at
        // start. The 5 seconds left over carry into the running period, so the timer shows 00:15
        // or a little less, which the pattern accepts down to 00:10.
        Saved.AwayFromEnergy(prefs, 25);
        var back = Play.Start(prefs);
        Assert.Contains("currencyCount_Energy = 3", back.StartOutput);
        Assert.Matches("EnergyTimer: active .* text=\"00:1[0-5]\"", back.Do("show EnergyTimer"));
        back.Do("quit");

        // 65 seconds away covers three periods and more, which would take 3 to 6, so the meter
        // stops at its capacity of five.
        Saved.AwayFromEnergy(prefs, 65);
        var full = Play.Start(prefs);
        Assert.Contains("currencyCount_Energy = 5", full.StartOutput);
        // At capacity the timer stops: 25 more seconds change no currency, and the counter stays
        // at 5.
        var later = full.Do("wait 25", "show EnergyTimer", "show EnergyCounter");
        Assert.DoesNotContain("currencyCount_Energy", later);
        Assert.Contains("text=\"پر\"", later);
        Assert.Contains("EnergyCounterText: text=\"5\"", later);

        // The video fills what is missing once; the time away was paid at the start.
        full.Do(Enumerable.Repeat("menu Energy Use", 5).ToArray());
        Assert.Contains("EnergyCounterText: text=\"5\"", full.Do("click EnergyVideo", "wait 5", "show EnergyCounter"));
    }

    [Fact]
    public void LeaderBoardListsTheTopAndMe()
    {
        var game = Play.Start();
        game.Do("wait 0.5");
        var sent = game.Do("menu LeaderBoard Send Score", "wait 0.5");
        Assert.Contains("Score : ", sent);
        Assert.Contains("\"status\":\"successful\",\"message\":\"score saved\"", sent);

        var board = game.Do("menu LeaderBoard Show Leader Bord", "wait 0.5", "show LeaderBoardPanel");
        Assert.Contains("LeaderBoardPanel: active", board);
        Assert.Contains("LeaderBoardLoading: image=Loading (inactive)", board);
        Assert.Contains("LeaderBoardRowRank: text=\"1\"", board);
        Assert.Matches("LeaderBoardRowName: text=\"Guest[0-9]+\"", board);
        Assert.Contains("LeaderBoardMeName: text=\"ME\"", board);
        Assert.Contains("LeaderBoardMeRank: text=\"1\"", board);
        Assert.Contains("LeaderBoardMeScore: text=\"500\"", board);
    }

    [Fact]
    public void LeaderBoardShowsNothingOnAFailedAnswer()
    {
        var game = Play.Start(Saved.With("{\"ldknawoin_159\":\"not-a-token\"}"));
        Assert.DoesNotContain("Key updated", game.StartOutput);
        Assert.Contains("\"status\":\"failed\"", game.Do("wait 0.2", "menu LeaderBoard Send Score", "wait 0.5"));

        var board = game.Do("menu LeaderBoard Show Leader Bord", "wait 0.5", "show LeaderBoardPanel");
        Assert.Contains("LeaderBoardLoading: image=Loading (inactive)", board);
        Assert.DoesNotContain("LeaderBoardRowRank", board);
        Assert.Contains("LeaderBoardMeName: text=\"\"", board);
    }

    [Fact]
    public void DelayedButtonSoundsAtOnceAndActsAfterTheDelayEvenPaused()
    {
        var game = Play.Start();
        game.Do("wait 0.2", "click SpinerButton");   // the wheel pauses the game (timeScale 0)
        // The click sound is heard at once (the Click line and ButtonClick among the playing
        // sounds), but the travel panel opens only between 0.3 and 0.6 seconds later, so the delay
        // is counted even while the game is paused.
        var click = game.Do("click NextMapSign", "show SoundController", "wait 0.3", "show TravelPanel");
        Assert.Contains("Click\n", click);
        Assert.Contains("ButtonClick", click);
        Assert.Contains("TravelPanel: inactive", click);
        Assert.Contains("TravelPanel: active", game.Do("wait 0.3", "show TravelPanel"));
    }

    [Fact]
    public void CameraZoomFollowsTheScreen()
    {
        // The default 1080 by 1920 screen gives size 10, and the taller 1080 by 2160 screen gives
        // 11.
        Assert.Contains("size=10", Play.Start().Do("show MainCamera"));
        Assert.Contains("size=11", Play.Start(width: 1080, height: 2160).Do("show MainCamera"));
    }

    [Fact]
    public void MusicFollowsTheScreenAndSoundsAreCapped()
    {
        var game = Play.Start();
        Assert.Contains("SoundController: active at (0, 0) playing=Map\n", game.Do("wait 0.2", "show SoundController"));
        // In a level, Gameplay music plays, possibly followed by other sounds. The search starts
        // at the show command so that earlier output listing Map is ignored, and Map must not be
        // among those sounds.
        var level = game.Do("click MapItem1", "wait 0.6", "show SoundController");
        Assert.Matches("playing=Gameplay(,[A-Za-z]+)*\n", level);
        Assert.DoesNotContain("Map,", level.Substring(level.IndexOf("> show SoundController")));

        var map = Play.Start();
        map.Do("wait 0.2");
        // Nine quick clicks ask for nine ButtonClick sounds on top of the Map music, ten in all,
        // yet the list holds only eight names.
        for (int i = 0; i < 9; i++) map.Do("click NextMapSign");
        var playing = map.Do("show SoundController");
        Assert.Contains("playing=Map,ButtonClick", playing);
        Assert.Equal(8, playing.Split("playing=")[1].Split('\n')[0].Split(',').Length);
    }

    [Fact]
    public void PauseAndQuitSaveProgress()
    {
        var prefs = Play.NewPrefs();
        var game = Play.Start(prefs);
        // Two progress steps and then a pause: saving happens on pause, so the prefs file already
        // holds now 2 and a Time entry.
        Assert.Contains("paused and resumed", game.Do("wait 0.2", "click AchievementTest", "click AchievementTest", "pause"));
        var saved = JObject.Parse(File.ReadAllText(prefs));
        Assert.Contains("\"now\":2", (string)saved["strings"]["Achivment_Achivment_ServeDish"]);
        Assert.NotNull(saved["strings"]["Time"]);

        // The game was closed from the background: no quit.
        var again = Play.Start(prefs);
        // The value reads goal/progress, so 3/2 is the two steps saved on pause toward a goal of
        // three.
        Assert.Contains("AchievementValue: text=\"3/2\"", again.Do("wait 0.2", "click AchievementButton", "show AchievementPanel"));
        again.Do("click AchievementTest", "quit");
        // After quit the host refuses further clicks, so only the step before quit counts and the
        // next start shows 3/3.
        Assert.Contains("the game has quit", again.Do("click AchievementTest"));

        var last = Play.Start(prefs);
        Assert.Contains("AchievementValue: text=\"3/3\"", last.Do("wait 0.2", "click AchievementButton", "show AchievementPanel"));
    }
}
