/// <summary>
/// 게임 언어 설정
/// </summary>
public static class RsLanguage
{
	public enum eDefine
	{
		_Kor = 0,
		_Eng,
		_Jpn,

		Kor = _Kor,
		Eng = _Eng,
		KOREA = _Kor,
	}

	/// <summary>
	/// 현재 사용중인 언어 (RsGlobalGameStatusMgr.Init 에서 설정)
	/// </summary>
	public static eDefine CurrentLanguage = eDefine._Kor;
}
