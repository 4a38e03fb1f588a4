// Stands in for the game's servers: starts the stand-in login, game and web servers on 127.0.0.1
// (the login and game servers on --backup-host when it is given)
//   dotnet run --project stubs/Servers [--login-port N] [--game-port N] [--web-port N]
//       [--account NAME:PASSWORD]... [--agent NAME]... [--allow-connect 0|1|2] [--fill] [--apk-seconds N] [--backup-host ADDRESS]
// and keeps them up until Ctrl-C. Console commands: `fill [CODE]` seats stand-in players in the
// empty chairs of a room (of every room without a code), `rooms` lists the open rooms, `msg TEXT`
// sends a system message to every client connected to the game server.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public const int DefaultGamePort = 8400;

        public static int Main(string[] args)
        {
            int loginPort = Define.LOGIN_SERVER_PORT, gamePort = DefaultGamePort, webPort = new Uri(Define.Web_server).Port;
            List<string> accounts = new List<string>(), agents = new List<string>();
            byte allow = 0;
            bool fill = false;
            float apkSeconds = 0;
            StandInServers servers = new StandInServers();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--login-port": loginPort = int.Parse(value); i++; break;
                    case "--game-port": gamePort = int.Parse(value); i++; break;
                    case "--web-port": webPort = int.Parse(value); i++; break;
                    case "--account": accounts.Add(value); i++; break;
                    case "--agent": agents.Add(value); i++; break;
                    case "--allow-connect": allow = byte.Parse(value); i++; break;
                    case "--fill": fill = true; break;
                    case "--apk-seconds": apkSeconds = float.Parse(value); i++; break;
                    case "--backup-host": servers.State.BackupHost = value; i++; break;
                    default:
                        Console.Error.WriteLine("usage: Servers [--login-port N] [--game-port N] [--web-port N] [--account NAME:PASSWORD]... [--agent NAME]... [--allow-connect 0|1|2] [--fill] [--apk-seconds N] [--backup-host ADDRESS]");
                        return 2;
                }
            }

            servers.State.AllowConnect = allow;
            servers.State.ApkSeconds = apkSeconds;
            servers.State.AgentNames.UnionWith(agents);
            foreach (string a in accounts)
            {
                int colon = a.IndexOf(':');
                if (colon <= 0) { Console.Error.WriteLine("--account wants NAME:PASSWORD, got " + a); return 2; }
                servers.State.AddAccount(a.Substring(0, colon), ServerState.Md5(a.Substring(colon + 1)));
            }
            servers.Start(loginPort, gamePort, webPort);
            servers.Game.FillEmptyChairs = fill;
            Console.WriteLine("login server listening on " + servers.State.BackupHost + ":" + servers.LoginPort);
            Console.WriteLine("game server listening on " + servers.State.BackupHost + ":" + servers.GamePort);
            Console.WriteLine("web server listening on " + servers.WebBase + "/");

            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length == 0) continue;
                    if (p[0] == "fill") Console.WriteLine("filled " + servers.Game.FillTables(p.Length > 1 ? uint.Parse(p[1]) : 0) + " chairs");
                    else if (p[0] == "rooms") Console.WriteLine(servers.Game.Describe());
                    else if (p[0] == "msg") Console.WriteLine(p.Length > 1 ? "sent to " + servers.Game.SendMessage(line.Trim().Substring(3).Trim()) + " clients" : "usage: msg TEXT");
                    else Console.WriteLine("commands: fill [CODE] | rooms | msg TEXT");
                }
            }) { IsBackground = true }.Start();
            done.WaitOne();
            servers.Stop();
            return 0;
        }
    }
}
