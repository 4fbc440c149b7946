using UnityEngine;

public class RsNPCManager : MonoBehaviour
{
}
