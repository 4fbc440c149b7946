/*
 * Request with no fields, asking for loading screen content from loading/getImages.
 */
namespace ZenteDex.Network
{
    public class GetLoadingImageReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/loading/getImages";
            }
        }
    }
}
