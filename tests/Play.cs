// Starts the game through the host, as its players do, for the tests: one game-center stand-in on
// loopback for the whole run, a fresh PlayerPrefs file per game unless a test passes its own.
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

static class Play
{
    static readonly GameCenterServer.Server server = StartServer();

    static GameCenterServer.Server StartServer()
    {
        var started = GameCenterServer.Server.Start(0);
        Environment.SetEnvironmentVariable("GAMECENTER_URL", started.Url);
        return started;
    }

    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    public static Host Start(string prefs = null, int seed = 1, int width = 1080, int height = 1920)
    {
        _ = server;
        return Host.Start(new HostOptions { PrefsFile = prefs ?? NewPrefs(), Seed = seed, Width = width, Height = height, Echo = false });
    }

    /// Runs the commands one after another and returns all they printed.
    public static string Do(this Host host, params string[] commands) => string.Concat(commands.Select(host.Run));

    /// Boosters off: the game has them on by default.
    public static string BoostersOff(this Host host) => host.Do("set LevelController.autoDelivery false",
        "set LevelController.fastCock false", "set LevelController.doubleCoin false",
        "set LevelController.notBurn false", "set LevelController.frezeCombo false");
}
