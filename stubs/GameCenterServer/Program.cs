// Stand-in for the game-center server, run on its own: `dotnet run --project stubs/GameCenterServer
// -- [PORT]` listens on 127.0.0.1:PORT (0 or none: a free port), prints its base URL, and runs
// until Ctrl+C, SIGTERM, or a line "quit" on standard input. The routes are described in Server.cs.

using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameCenterServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("usage: GameCenterServer [PORT]   (0 or none picks a free loopback port)");
                return 2;
            }

            Server server = Server.Start(port);
            Console.WriteLine(server.Url);

            ManualResetEventSlim done = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
            {
                context.Cancel = true;
                done.Set();
            }))
            {
                // Standard input may be empty (a background job reads /dev/null), so only a "quit"
                // line stops the server, not the end of input.
                Thread input = new Thread(() =>
                {
                    string line;
                    while ((line = Console.In.ReadLine()) != null)
                    {
                        if (line.Trim() == "quit")
                        {
                            done.Set();
                            return;
                        }
                    }
                });
                input.IsBackground = true;
                input.Start();

                done.Wait();
            }

            server.Stop();
            Console.WriteLine("stopped");
            return 0;
        }
    }
}
