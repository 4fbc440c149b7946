// The game server's stand-in, patching: the infodesk option names this server's own CDN folder
// (GameServer.CdnUrl) as the patch address for both platforms.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        [Route("version/infodeskOption")]
        JsonObject InfodeskOption(PlayerRecord record, JsonObject body)
        {
            JsonObject data = Echo(body);
            data["cdnAddress1"] = _server.CdnUrl;
            data["cdnAddress2"] = _server.CdnUrl;
            return data;
        }
    }
}
