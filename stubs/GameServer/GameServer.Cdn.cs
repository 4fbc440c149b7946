// The game server's stand-in, its CDN part: plain HTTP GET of the files in a folder (the patch
// index, Patch.xml and the bundles made by data/cdn/make-cdn.py) below /cdn/ on the server's own port.
using System;
using System.IO;
using System.Text.Json.Nodes;
using WebSocketSharp.Server;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        public const string CdnPath = "/cdn/";

        /// <summary>The folder served below /cdn/; null: none (every CDN request is NotFound).</summary>
        public string CdnFolder { get; set; }

        public string CdnUrl { get { return "http://127.0.0.1:" + Port + CdnPath; } }

        bool ServeCdn(HttpRequestEventArgs e)
        {
            string path = e.Request.Url.AbsolutePath;
            if (!path.StartsWith(CdnPath, StringComparison.Ordinal))
            {
                return false;
            }
            string root = CdnFolder == null ? null : Path.GetFullPath(CdnFolder);
            string file = root == null ? null : Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path.Substring(CdnPath.Length))));
            if (file == null || !file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
            {
                WriteHttp(e.Response, NotFound, new JsonObject { ["status"] = NotFound, ["desc"] = "no such file " + path });
                return true;
            }
            byte[] bytes = File.ReadAllBytes(file);
            e.Response.StatusCode = Success;
            e.Response.ContentType = "application/octet-stream";
            e.Response.ContentLength64 = bytes.Length;
            e.Response.OutputStream.Write(bytes, 0, bytes.Length);
            e.Response.Close();
            return true;
        }
    }
}
