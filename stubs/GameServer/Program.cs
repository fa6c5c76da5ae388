// Stand-in for the game's PHP server and its CDN (not available): `dotnet run --project stubs/GameServer -- <port> [record file] [assets folder]`.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null);
            Console.WriteLine("GameServer on {0} (record {1}, assets {2}); Ctrl+C stops it.", server.Url, server.RecordFile, server.AssetsRoot);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
        }
    }
}
