/*
 * Request to choose farm objects for the field fieldSeq, with each choice given as a
 * SelectedFarmObject.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SelectFarmObjectReq : Req_Valrinor
    {
        public int fieldSeq;

        public List<SelectedFarmObject> selectedFarmObjects;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/farming/select";
            }
        }
    }
}
