// Stand-in for the maker's servers: starts the platform and the gateway stand-ins on 127.0.0.1 and runs until stopped.
//   GameServer [--platform http://127.0.0.1:PORT] [--gateway PORT] [--data data.json]
using System;
using System.IO;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string platformUrl = "http://127.0.0.1:27401";
            int gatewayPort = 39389;
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--platform") platformUrl = args[i + 1];
                else if (args[i] == "--gateway") gatewayPort = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
            }
            var accounts = Accounts.Load(data);
            var platform = new Platform(accounts);
            platform.Start(platformUrl).Wait();
            var gateway = new Gateway(accounts, data);
            Answer(gateway);
            gateway.Start(gatewayPort);
            platform.WaitForShutdown();
        }

        /// Registers every answer of the game server's stand-in on the gateway.
        public static void Answer(Gateway gateway)
        {
            PlayerData.Answer(gateway);
            AccountAnswers.Answer(gateway);
            Demo.Answer(gateway);
            Referrals.Answer(gateway);
            Rewards.Answer(gateway);
            Campaigns.Answer(gateway);
            Survival.Answer(gateway);
            Tournaments.Answer(gateway);
            Leagues.Answer(gateway);
            Store.Answer(gateway);
            Singles.Answer(gateway);
            Sets.Answer(gateway);
            FriendMessages.Answer(gateway);
            Match.Answer(gateway);
            Quests.Answer(gateway);
            Draft.Answer(gateway);
            DeckBuilder.Answer(gateway);
            Sideboard.Answer(gateway);
            Observe.Answer(gateway);
            Profiles.Answer(gateway);
        }
    }
}
