using System.Xml.Serialization;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 캐릭터 스킨 타입
	/// </summary>
	public enum Type_ItemCharSkinType
	{
		EYE = 0,
		HAIR,
		/// <summary>
		/// The gaps (no 2, and jumps to 10 and 100) keep values fixed, so a member can't be put in
		/// by its position.
		/// </summary>
		CLOTHES = 3,
		ZACC = 10,
		ALL = 100,
		
		
		Max,
		FACE = EYE,
		
	}
}
