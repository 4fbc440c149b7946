using System.Xml.Serialization;


namespace ZenteDex.GameData
{
	/// <summary>
	/// 아이템 배치 위치
	/// </summary>
	public enum Type_ItemPlaceLocateType
	{
		FLOORTYPE=0,	// 바닥
		WALLTYPE,		// 벽

		Max,
		NONE = FLOORTYPE,
	}

}
