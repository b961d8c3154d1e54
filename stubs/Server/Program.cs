// Stand-in for the game server: the command line that starts it. See README.md.
using System;
using System.Threading;

namespace Planet.Server
{
    /// <summary>Runs the game-server stand-in until Ctrl+C: <c>Server [--host 127.0.0.1] [--port 443] [--time TICK]</c> (the world time, 0-23999).</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string host = "127.0.0.1";
            int port = 443;
            long time = 6000;
            for (int i = 0; i < args.Length; i += 2)
            {
                if (args[i] == "--host" && i + 1 < args.Length)
                    host = args[i + 1];
                else if (args[i] == "--time" && i + 1 < args.Length && long.TryParse(args[i + 1], out time))
                    continue;
                else if (args[i] != "--port" || i + 1 == args.Length || !int.TryParse(args[i + 1], out port))
                {
                    Console.Error.WriteLine("usage: Server [--host 127.0.0.1] [--port 443] [--time TICK]");
                    return 2;
                }
            }
            var server = new GameServer(host, port).Start();
            server.SetTime(time);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
