using UnityEngine;

/// <summary>
/// 에셋 로더의 기본 클래스 (RsLoadAsset)
/// </summary>
public class BaseLoader : MonoBehaviour
{
}
