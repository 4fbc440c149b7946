using System.Xml.Serialization;


namespace ZenteDex.GameData
{

	public enum Type_LoadingType
	{
		STARTAPP = 0,	//	앱 로딩
		VISITFILED = 1,	// 필드 로딩
		OPENING1 = 2,
		Max
	}
}
