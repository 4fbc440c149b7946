/*
 * Request to use ampoules on farm objects in field fieldSeq, with each use described by a
 * UsedAmpouleFarmObject.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UseAmpouleFarmObjectReq : Req_Valrinor
    {
        public int fieldSeq;
        public List<UsedAmpouleFarmObject> usedAmpouleFarmObjects;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/farming/useAmpoule";
            }
        }
    }
}
