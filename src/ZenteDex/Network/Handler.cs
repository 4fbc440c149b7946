/*
 * Contract with one method, Url, which returns the target as a string.
 */
namespace ZenteDex.Network
{
    public interface Handler
    {
        string Url();
    }
}
