/*
 * Checks the first map after a new start: 50 coins, a full energy timer and the level hidden.
 * Sign-in runs only once per prefs file.
 */
using Xunit;

namespace Tests;

public class StartTests
{
    [Fact]
    public void StartShowsTheMapAndSignsInOnce()
    {
        var prefs = Play.NewPrefs();
        var game = Play.Start(prefs);
        var map = game.Do("wait 1", "show Map");
        Assert.Contains("MapItem1: image=MapItem button=on", map);
        Assert.Contains("CoinCounterText: text=\"50\"", map);
        Assert.Contains("EnergyTimer: text=\"پر\"", map);
        Assert.Contains("Level: inactive", game.Do("show Level"));
        Assert.Contains("Key updated", game.StartOutput + map);
        game.Do("quit");

        var again = Play.Start(prefs);
        // The second start reuses the prefs file, so sign-in does not run again.
        Assert.DoesNotContain("Key updated", again.StartOutput + again.Do("wait 1"));
    }
}
