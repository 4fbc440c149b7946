/*
 * Contract that takes a JSON string and returns an RsCmdResult.
 */
namespace ZenteDex.Network
{
    public interface IRsDelegate
    {
        RsCmdResult Execute(string json);
    }
}
