using UnityEngine;

public class RsTk2dFieldSprite : MonoBehaviour
{
}
