/*
 * Keeps the GameObject carrying this component alive across scene loads.
 */
using UnityEngine;

namespace Valrinor.Common
{
	public class NZDontDestroyOnLoad : NZMonoBehaviour
	{
		#region MonoBehaviour
		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
		#endregion // MonoBehaviour
	}
}
