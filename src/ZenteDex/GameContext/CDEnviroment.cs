/*
 * Keeps skin items in a dictionary keyed by long; SkinItemList builds a new list of the values on
 * each read.
 */
using System.Linq;


namespace ZenteDex.GameContext
{
    public class CDEnviroment : EZData.Context
    {
        public System.Collections.Generic.Dictionary<long, CDSkinItem> SkinItemDic = new System.Collections.Generic.Dictionary<long, CDSkinItem>();

        public System.Collections.Generic.List<CDSkinItem> SkinItemList { get { return SkinItemDic.Values.ToList(); } }
    }
}
