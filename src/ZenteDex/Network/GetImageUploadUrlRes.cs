/*
 * Upload URLs for the image and for its thumbnail.
 */
namespace ZenteDex.Network
{
    public class GetImageUploadUrlRes : Res_Valrinor
    {
        public string uploadUrl;

        public string uploadThumbUrl;
    }
}
