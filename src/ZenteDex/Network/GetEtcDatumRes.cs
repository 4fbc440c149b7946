/*
 * Reply carrying the one UserEtcData for the key pair.
 */
namespace ZenteDex.Network
{
    public class GetEtcDatumRes : Res_Valrinor
    {
        public UserEtcData userEtcDatum;
    }
}
