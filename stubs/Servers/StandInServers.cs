// Stands in for the game's servers: the three stand-in servers (login, game, web) started together
// on 127.0.0.1, and the in-memory state they share (accounts, diamonds, bindings, game records).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace Servers
{
    public class Account
    {
        public string Name;
        public string PasswordMd5;   // lowercase hex MD5, as the client sends it
        public uint UserId;
        public string Nickname;
        public long Diamonds;
        public bool IsAgent;         // user right bit 128 (VIP panel)
        public uint BoundOwner;      // user id of the group owner this user is bound to, 0 = none
        public string Token;         // 32 hex chars, sent in the logon reply, sent back by web calls
    }

    /// <summary>What the servers share; every member is guarded by locking the instance.</summary>
    public class ServerState
    {
        public const ushort KindId = 501;
        public const ushort ServerId = KindId * 100 + 10;   // room codes start with 10
        public const ushort StationId = 1;

        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        /// <summary>User id → share code of the room the user is still seated in (104/152).</summary>
        public readonly Dictionary<uint, uint> OfflineRooms = new Dictionary<uint, uint>();
        /// <summary>SMS code id → (account, code) of the lost-password step.</summary>
        public readonly Dictionary<int, KeyValuePair<string, string>> SmsCodes = new Dictionary<int, KeyValuePair<string, string>>();
        /// <summary>Accounts given the agent right (--agent), now or when they are added.</summary>
        public readonly HashSet<string> AgentNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<object> GameRecords = new List<object>();
        public byte AllowConnect;                       // 0 log in, 1 suggest update, 2 force update
        public float ApkSeconds;                        // how long the update download takes (--apk-seconds)
        public uint ServerContral = (uint)Math.Max(0, Global.ClientContral);   // not below ClientContral: review mode off
        public uint KindVersion = 1;                    // dwMaxVersion of kind 501
        public long InitialDiamonds = 100;
        public string WebBase = "http://127.0.0.1:8500"; // set by StandInServers.Start
        public int GamePort = 8400;
        public string BackupHost = "127.0.0.1";         // where the login and game servers listen, named by the server lists (--backup-host)
        uint nextUserId = 10001;
        int nextSmsId = 1;

        public static string Md5(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in MD5.HashData(Encoding.ASCII.GetBytes(text))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>Adds an account (password given as its MD5 hex); null when the name is taken.</summary>
        public Account AddAccount(string name, string passwordMd5, string nickname = null)
        {
            lock (this)
            {
                if (Accounts.ContainsKey(name)) return null;
                uint id = nextUserId++;
                Account a = new Account { Name = name, PasswordMd5 = passwordMd5.ToLowerInvariant(), UserId = id, Nickname = nickname ?? name, Diamonds = InitialDiamonds, IsAgent = AgentNames.Contains(name), Token = Md5(name + id + DateTime.Now.Ticks) };
                Accounts[name] = a;
                return a;
            }
        }

        public Account Find(string name)
        {
            lock (this) { Account a; return name != null && Accounts.TryGetValue(name, out a) ? a : null; }
        }

        public Account FindById(uint userId)
        {
            lock (this) { foreach (Account a in Accounts.Values) if (a.UserId == userId) return a; return null; }
        }

        /// <summary>Stands in for the text message: the code is printed and kept under a new id.</summary>
        public int NewSmsCode(string account)
        {
            lock (this)
            {
                int id = nextSmsId++;
                string code = (1000 + Random.Shared.Next(9000)).ToString();
                SmsCodes[id] = new KeyValuePair<string, string>(account, code);
                Console.WriteLine("[web] SMS code for " + account + ": " + code + " (id " + id + ")");
                return id;
            }
        }

        public string FaceUrl(Account a) { return WebBase + "/face/" + a.UserId + ".jpg"; }
    }

    /// <summary>The three servers on 127.0.0.1 (login and game on State.BackupHost), sharing one state. Port 0 picks a free port.</summary>
    public class StandInServers
    {
        public readonly ServerState State = new ServerState();
        public LoginServer Login { get; private set; }
        public GameServer Game { get; private set; }
        public WebServer Web { get; private set; }
        public int LoginPort { get { return Login.Port; } }
        public int GamePort { get { return Game.Port; } }
        public int WebPort { get { return Web.Port; } }
        public string WebBase { get { return State.WebBase; } }

        public void Start(int loginPort, int gamePort, int webPort)
        {
            Web = new WebServer(State);
            Web.Start(webPort);
            State.WebBase = "http://127.0.0.1:" + Web.Port;
            Game = new GameServer(State);
            Game.Start(gamePort);
            State.GamePort = Game.Port;
            Login = new LoginServer(State);
            Login.Start(loginPort);
        }

        public void Stop()
        {
            if (Login != null) Login.Stop();
            if (Game != null) Game.Stop();
            if (Web != null) Web.Stop();
        }

        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
