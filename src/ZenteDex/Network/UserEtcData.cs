/*
 * Generic row: a sequence, a player id, two keys and a string value.
 */
namespace ZenteDex.Network 
{
	public class UserEtcData
	{
        public long seq;
        public string playerId;
        public string key1;
        public string key2;
        public string val;
	}
}
