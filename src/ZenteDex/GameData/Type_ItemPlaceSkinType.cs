using System.Xml.Serialization;


namespace ZenteDex.GameData
{
	/// <summary>
	/// 아이템 배치 스킨 타입
	/// </summary>
	public enum Type_ItemPlaceSkinType
	{
		BACKGROUNDSKIN = 0,
		FLOORSKIN,
		CEILINGSKIN,

		Max
	}
}
