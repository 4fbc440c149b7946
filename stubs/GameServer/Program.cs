// The game server's stand-in, as a program: `dotnet run --project stubs/GameServer -- --port 9100`.
// The port comes from --port N, else the GAMESERVER_PORT setting, else 9100. It prints the lines
// of the client's server setting and reads commands: players, message PLAYERID TITLE, push URI
// JSON, quit. --cdn DIR serves that folder below /cdn/ (the patch CDN); --ad NAME lists an ad picture at loading.
using System;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public const int DefaultPort = 9100;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            string fromSetting = Environment.GetEnvironmentVariable("GAMESERVER_PORT");
            if (!string.IsNullOrEmpty(fromSetting) && !int.TryParse(fromSetting, out port))
            {
                Console.Error.WriteLine("GAMESERVER_PORT is not a number: " + fromSetting);
                return 2;
            }
            bool quiet = false;
            string cdn = null;
            System.Collections.Generic.List<string> ads = new System.Collections.Generic.List<string>();
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    if (!int.TryParse(args[++i], out port))
                    {
                        Console.Error.WriteLine("--port needs a number");
                        return 2;
                    }
                }
                else if (args[i] == "--cdn" && i + 1 < args.Length)
                {
                    cdn = args[++i];
                }
                else if (args[i] == "--ad" && i + 1 < args.Length)
                {
                    ads.Add(args[++i]);
                }
                else if (args[i] == "--quiet")
                {
                    quiet = true;
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--cdn DIR] [--ad NAME] [--quiet]");
                    return 2;
                }
            }

            GameServer server = GameServer.Start(port);
            server.CdnFolder = cdn;
            server.AdImages.AddRange(ads);
            if (!quiet)
            {
                server.Log = line => Console.WriteLine(line);
            }
            Console.WriteLine("game server stand-in listening on 127.0.0.1:" + server.Port);
            Console.WriteLine("client setting (Resources/ValrinorServer):");
            Console.Write(server.ClientSetting());

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

            Thread input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (!Command(server, line.Trim()))
                    {
                        stop.Set();
                        return;
                    }
                }
            });
            input.IsBackground = true;
            input.Start();

            stop.WaitOne();
            server.Stop();
            return 0;
        }

        static bool Command(GameServer server, string line)
        {
            if (line.Length == 0)
            {
                return true;
            }
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "players":
                    foreach (PlayerRecord record in server.Players())
                    {
                        Console.WriteLine(record.PlayerId + " device=" + record.DeviceId + " nickname=" + record.Nickname + " items=" + record.StackItems.Count + " placed=" + record.FieldObjects.Count);
                    }
                    return true;
                case "message":
                    if (parts.Length < 3) { Console.WriteLine("usage: message PLAYERID TITLE"); return true; }
                    Console.WriteLine("message " + server.SendMessage(parts[1], "system", parts[2], string.Empty));
                    return true;
                case "push":
                    if (parts.Length < 3) { Console.WriteLine("usage: push URI JSON"); return true; }
                    JsonObject body;
                    try { body = JsonNode.Parse(parts[2]) as JsonObject; }
                    catch (Exception e) { Console.WriteLine(e.Message); return true; }
                    Console.WriteLine("pushed to " + server.Push(null, parts[1], body) + " session(s)");
                    return true;
                default:
                    Console.WriteLine("commands: players | message PLAYERID TITLE | push URI JSON | quit");
                    return true;
            }
        }
    }
}
