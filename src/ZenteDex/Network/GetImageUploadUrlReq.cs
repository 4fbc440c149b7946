/*
 * Request for upload URLs for an image key and its thumbnail key.
 */
namespace ZenteDex.Network
{
	public class GetImageUploadUrlReq : Req_Valrinor
	{
		public string requestedKey;

		public string requestedThumbKey;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/game/getImageUploadUrl";
			}
		}
	}
}
