/*
 * A Location2 tied to a player id; unlike PlayerLocation, it has no server IP.
 */
namespace ZenteDex.Network
{
    public class PlayerLocation2 : Location2
    {
        public const long serialVersionUID = 5270450807332530440L;

        public string playerId;
    }
}
