// Stand-in for the maker's servers: starts the platform stand-in on 127.0.0.1 and runs until stopped.
//   GameServer [--platform http://127.0.0.1:PORT] [--data data.json]
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string platformUrl = "http://127.0.0.1:27401";
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--platform") platformUrl = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
            }
            var platform = new Platform(Accounts.Load(data));
            platform.Start(platformUrl).Wait();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
