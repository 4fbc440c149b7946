// The player's settings: command-line options over a settings file (key=value lines) over defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GamePlayer
{
	public sealed class Settings
	{
		public string Server = "127.0.0.1";
		public int Port;                       // 0: ServerSetting.DefaultPort (the server stand-in's)
		public string DataFolder;              // null: the engine's default (./.playerdata or UNITY_PLAYER_DATA)
		public string FirstScene = "MainPatch";
		public int FrameRate;                  // 0: the game's Application.targetFrameRate, else 60
		public string CommandFile;             // null: commands from stdin
		public bool Echo = true;
		public bool Patch;                     // --patch: the build info's load type that patches from the CDN

		public const string Usage =
			"usage: Player [--server HOST[:PORT]] [--settings FILE] [--data DIR] [--fps N] [--scene NAME] [--commands FILE] [--no-echo] [--patch]\n" +
			"settings file (default ./player.settings if present): key=value lines, keys server, port, data, fps, scene\n" +
			"commands (stdin): click PATH | type PATH TEXT | show [PATH] | wait SECONDS | quit\n" +
			"environment: UNITY_LOG=log|warning|error|none (engine log level, to stderr), UNITY_PLATFORM (Application.platform)";

		/// <summary>
		/// Reads the arguments in two passes. The first finds the settings file; the last
		/// --settings that has a value wins, else ./player.settings is used when present. That file
		/// is applied first, then the options are applied in order through Set, so an option beats
		/// the file and a later option beats an earlier one. A bad line, an unknown option, a
		/// missing value or a bad number throws, and --help throws too, carrying its message.
		/// </summary>
		public static Settings Parse(string[] args)
		{
			Settings s = new Settings();
			string file = null;
			for (int i = 0; i < args.Length; i++)
				if (args[i] == "--settings" && i + 1 < args.Length)
					file = args[i + 1];
			if (file == null && File.Exists("player.settings"))
				file = "player.settings";
			if (file != null)
				foreach (string raw in File.ReadAllLines(file))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#"))
						continue;
					int eq = line.IndexOf('=');
					// eq is -1 when there is no '=' and 0 when the key is empty; both are
					// rejected.
					if (eq <= 0)
						throw new FormatException(file + ": not key=value: " + line);
					s.Set(line.Substring(0, eq).Trim().ToLowerInvariant(), line.Substring(eq + 1).Trim());
				}
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (a)
				{
					// The file was already read in the first pass, so only its value is skipped
					// here.
					case "--settings": i++; break;
					case "--server": s.Set("server", next); i++; break;
					case "--port": s.Set("port", next); i++; break;
					case "--data": s.Set("data", next); i++; break;
					case "--fps": s.Set("fps", next); i++; break;
					case "--scene": s.Set("scene", next); i++; break;
					// Set is not used here, so commands is not a settings-file key.
					case "--commands": s.CommandFile = next; i++; break;
					case "--no-echo": s.Echo = false; break;
					case "--patch": s.Patch = true; break;
					case "--help":
					case "-h": throw new FormatException("The game's player: runs the first scene and takes typed commands.");
					default: throw new FormatException("unknown option " + a);
				}
			}
			return s;
		}

		void Set(string key, string value)
		{
			if (value == null)
				throw new FormatException("missing value for " + key);
			switch (key)
			{
				case "server":
					int colon = value.LastIndexOf(':');
					// The last colon splits off a port unless a ']' follows it, so a bracketed
					// address stays whole. For example, "[::1]:9200" gives Server "[::1]" and Port
					// 9200, "[::1]" is kept as it is, and "host:9200" gives "host" and 9200.
					if (colon > 0 && value.IndexOf(']') < colon)
					{
						// A port given here and a --port option overwrite each other in order:
						// "--port 1 --server h:2" leaves Port at 2.
						Port = int.Parse(value.Substring(colon + 1), CultureInfo.InvariantCulture);
						value = value.Substring(0, colon);
					}
					Server = value;
					break;
				case "port": Port = int.Parse(value, CultureInfo.InvariantCulture); break;
				case "data": DataFolder = value; break;
				// The value is clamped to at least 1, so an explicit 0 or a negative number gives
				// 1 frame a second rather than the "0: default" case.
				case "fps": FrameRate = Math.Max(1, int.Parse(value, CultureInfo.InvariantCulture)); break;
				case "scene": FirstScene = value; break;
				default: throw new FormatException("unknown setting " + key);
			}
		}
	}
}
