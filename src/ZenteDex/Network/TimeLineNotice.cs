/*
 * An empty class with no members; it provides only a type name.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class TimeLineNotice
    {
    }
}
