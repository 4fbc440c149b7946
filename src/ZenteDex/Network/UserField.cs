/*
 * One field's sequence, id, name, level and filled tile count, keeping both the current and the
 * original deco point.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network 
{
	public class UserField
	{
        public const long serialVersionUID = -4866989009876995278L;
        public int fieldSeq;
        public int fieldId;
        public string fieldName;
        public int decoPoint;
        public int level;
        public int filledTileCount;
        public int originDecoPoint;
    }
}
