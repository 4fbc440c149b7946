/*
 * Same fields and constant as Location, but the two classes share no base type.
 */
namespace ZenteDex.Network
{
    public class Location2
    {
        public const long serialVersionUID = -2704774679285237587L;

        public int locationX;
        public int locationY;
        public string path;
    }
}
