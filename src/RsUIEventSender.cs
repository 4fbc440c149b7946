/*
 * Holds one static hash, computed from this type's name string.
 */
using UnityEngine;

using ZenteDex.Network;
using ZenteDex.GameData;

public class RsUIEventSender : MonoBehaviour
{
	public static int s_Hash = typeof( RsUIEventSender ).ToString().GetHashCode();
}
