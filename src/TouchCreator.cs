using UnityEngine;

/// <summary>
/// 에디터에서 만드는 가짜 터치 (InputHelper)
/// </summary>
public class TouchCreator
{
}
