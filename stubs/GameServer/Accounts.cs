// Stand-in for the platform's account store: the accounts, friendships, invitations and scores of data.json,
// changed by what the clients send while the server runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Account
    {
        public string AccountId, Username, Email, Password, DeviceId;

        public bool Guest { get { return DeviceId != null; } }
    }

    public class Accounts
    {
        public readonly List<Account> All = new List<Account>();
        public readonly HashSet<(string, string)> Friends = new HashSet<(string, string)>();
        public readonly HashSet<(string from, string to)> Invitations = new HashSet<(string, string)>();
        public readonly HashSet<(string by, string blocked)> Blocks = new HashSet<(string, string)>();
        public readonly Dictionary<(string game, string accountId), int> Scores = new Dictionary<(string, string), int>();
        public readonly List<JsonObject> SentEmails = new List<JsonObject>();
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        public static Accounts Load(string file)
        {
            var data = JsonNode.Parse(File.ReadAllText(file));
            var accounts = new Accounts();
            foreach (var a in data["accounts"].AsArray())
            {
                accounts.All.Add(new Account { AccountId = (string)a["accountId"], Username = (string)a["username"], Email = (string)a["email"], Password = (string)a["password"] });
            }
            foreach (var pair in data["friends"].AsArray()) accounts.Friends.Add(ordered((string)pair[0], (string)pair[1]));
            foreach (var pair in data["invitations"].AsArray()) accounts.Invitations.Add(((string)pair[0], (string)pair[1]));
            foreach (var s in data["scores"].AsArray()) accounts.Scores[((string)s["game"], (string)s["accountId"])] = (int)s["score"];
            return accounts;
        }

        public static (string, string) ordered(string a, string b) { return string.CompareOrdinal(a, b) < 0 ? (a, b) : (b, a); }

        public Account Find(string usernameOrEmail)
        {
            return All.FirstOrDefault(a => string.Equals(a.Username, usernameOrEmail, StringComparison.OrdinalIgnoreCase) || string.Equals(a.Email, usernameOrEmail, StringComparison.OrdinalIgnoreCase));
        }

        /// The guest account of a device, made on its first sign-in.
        public Account GuestOf(string deviceId)
        {
            var account = All.FirstOrDefault(a => a.DeviceId == deviceId);
            if (account != null) return account;
            var id = (All.Select(a => long.TryParse(a.AccountId, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
            account = new Account { AccountId = id, Username = "guest-" + id, DeviceId = deviceId };
            All.Add(account);
            return account;
        }

        public Account ById(string id) { return All.FirstOrDefault(a => a.AccountId == id); }

        public string IssueToken(Account account)
        {
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = account.AccountId;
            return token;
        }

        public Account ByToken(string token)
        {
            return token != null && tokens.TryGetValue(token, out var id) ? ById(id) : null;
        }
    }
}
