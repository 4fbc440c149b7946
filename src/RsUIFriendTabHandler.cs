using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// 친구추가 탭 핸들러
/// </summary>
public class RsUIFriendTabHandler : MonoBehaviour
{
	/// <summary>
	/// Lets the owning window pick the callback, so this handler never refers to a specific window.
	/// </summary>
	public delegate void _UpdateTabByItemType(eFriendAddTabType TabType);

	// 탭의 아이템 타입정보
	public eFriendAddTabType m_TabType;

	// 감싸고 있는 메소드 보관.
	private _UpdateTabByItemType UpdateTabByItemType;

	// 래퍼메소드 갱신.
	public void SetUpdateFunc( _UpdateTabByItemType UpdateTabByItemType )
	{
		this.UpdateTabByItemType = UpdateTabByItemType;
	}

	// 타입에 따라 인벤토리 갱신
	public void UpdateTabByType()
	{
		// If no callback has been set through SetUpdateFunc, a click does nothing.
		if (UpdateTabByItemType != null)
			UpdateTabByItemType( m_TabType );
	}
	
}
