/*
 * A Location tied to a player id and a server IP string.
 */
namespace ZenteDex.Network
{
    public class PlayerLocation : Location
    {
        public const long serialVersionUID = 5270450807332530440L;

        public string playerId;
        public string serverIp;
    }
}
