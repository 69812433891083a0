// Starts the game the way its players do: the game-center stand-in (unless GAMECENTER_URL names a
// server), the host with its scene, then one command a line from standard input until `quit` or the
// end of input.
using System;
using System.Globalization;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            HostOptions options = new HostOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                bool ok = value != null;
                switch (args[i])
                {
                    case "--seed":
                        ok = ok && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out options.Seed);
                        break;
                    case "--screen":
                        string[] size = (value ?? "").ToLowerInvariant().Split('x');
                        ok = ok && size.Length == 2 && int.TryParse(size[0], out options.Width) && int.TryParse(size[1], out options.Height)
                             && options.Width > 0 && options.Height > 0;
                        break;
                    case "--prefs":
                        options.PrefsFile = value;
                        break;
                    default:
                        ok = false;
                        break;
                }
                if (!ok)
                {
                    Console.Error.WriteLine("usage: Example [--seed N] [--screen WxH] [--prefs FILE]");
                    return 2;
                }
                i++;
            }

            // The game's GameCenter reads GAMECENTER_URL in its static initializer: set it before any
            // game type is touched.
            GameCenterServer.Server server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAMECENTER_URL")))
            {
                server = GameCenterServer.Server.Start(0);
                Environment.SetEnvironmentVariable("GAMECENTER_URL", server.Url);
            }

            Host host = Host.Start(options);
            Console.WriteLine("ready");
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                host.Run(line);
                if (host.HasQuit) break;
            }
            host.Quit();
            server?.Stop();
            return 0;
        }
    }
}
