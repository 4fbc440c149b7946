// The game server's stand-in, its file part: plain HTTP below /files/ on the server's own port, as the
// CDN part serves /cdn/. GET serves the banned-word list (GameRoutes.BannedWords, one a line) and the
// files put there; PUT keeps a file (an uploaded profile photo) in memory for the server's lifetime.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using WebSocketSharp.Server;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        public const string FilesPath = "/files/";
        public const string BannedWordFile = "bannedword.txt";

        readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        public string FilesUrl { get { return "http://127.0.0.1:" + Port + FilesPath; } }

        /// <summary>A file put below /files/, by name; null if none.</summary>
        public byte[] FindFile(string name)
        {
            lock (_lock)
            {
                byte[] bytes;
                return _files.TryGetValue(name ?? string.Empty, out bytes) ? bytes : null;
            }
        }

        bool ServeFiles(HttpRequestEventArgs e)
        {
            string path = e.Request.Url.AbsolutePath;
            if (!path.StartsWith(FilesPath, StringComparison.Ordinal))
            {
                return false;
            }
            string name = Uri.UnescapeDataString(path.Substring(FilesPath.Length));
            byte[] bytes = name == BannedWordFile ? Encoding.UTF8.GetBytes(string.Join("\n", GameRoutes.BannedWords)) : FindFile(name);
            if (bytes == null)
            {
                WriteHttp(e.Response, NotFound, new JsonObject { ["status"] = NotFound, ["desc"] = "no such file " + path });
                return true;
            }
            e.Response.StatusCode = Success;
            e.Response.ContentType = "application/octet-stream";
            e.Response.ContentLength64 = bytes.Length;
            e.Response.OutputStream.Write(bytes, 0, bytes.Length);
            e.Response.Close();
            return true;
        }

        void OnHttpPut(object sender, HttpRequestEventArgs e)
        {
            string path = e.Request.Url.AbsolutePath;
            WriteLog("PUT " + path);
            string name = path.StartsWith(FilesPath, StringComparison.Ordinal) ? Uri.UnescapeDataString(path.Substring(FilesPath.Length)) : string.Empty;
            if (name.Length == 0 || name.Contains("/"))
            {
                WriteHttp(e.Response, NotFound, new JsonObject { ["status"] = NotFound, ["desc"] = "unknown path " + path });
                return;
            }
            MemoryStream body = new MemoryStream();
            e.Request.InputStream.CopyTo(body);
            lock (_lock)
            {
                _files[name] = body.ToArray();
            }
            WriteHttp(e.Response, Success, new JsonObject { ["status"] = Success, ["desc"] = "OK" });
        }
    }
}
