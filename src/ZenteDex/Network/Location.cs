/*
 * Grid position as integer x and y, plus a path string.
 */
namespace ZenteDex.Network
{
    public class Location
    {
        public const long serialVersionUID = -2704774679285237587L;

        public int locationX;
        public int locationY;
        public string path;
    }
}
