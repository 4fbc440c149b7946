using UnityEngine;

//---------------------------------------------------------------------------------
/**
 * @brief Atlas 이미지를 쓰지 않을경우! 이름을 지정해줄수 있다.
 */

public class RsUISetNonAtlasName : MonoBehaviour
{
	/// <summary>
	/// Defaults to empty rather than null.
	/// </summary>
	public string m_nonAtlasName = string.Empty;
}
