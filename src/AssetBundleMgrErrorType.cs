/// <summary>
/// 에셋번들 관리자 오류 종류 (패치 실패 메시지에 번호로 붙는다)
/// </summary>
public enum AssetBundleMgrErrorType
{
	None = 0,
	/// <summary>
	/// 에셋번들 매니페스트를 읽지 못함
	/// </summary>
	AssetBundleManifest,
}
