/*
 * Holds eye, hair and skin color selectors, each built for its color kind; UpdateCharColor
 * refreshes the MyChar display through RsObjectHandler.InitObjectAll.
 */
using EZData;

namespace ZenteDex.GameContext
{
	public class CDUICheatConsole : Context
	{
		public CDEnumCharEyeColor CharEyeColor = new CDEnumCharEyeColor(GameData.Type_ColorKindType.EYE);
		public CDEnumCharHairColor CharHairColor = new CDEnumCharHairColor(GameData.Type_ColorKindType.HAIR);
		public CDEnumCharSkinColor CharSkinColor = new CDEnumCharSkinColor(GameData.Type_ColorKindType.BODY);

		public void UpdateCharColor(GameData.Type_ColorKindType ColorKindType, int color)
		{
			RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
		}
	}
}
