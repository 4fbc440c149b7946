/*
 * Keeps one component of type T alive across scenes: the first Awake records it, and any later
 * copy destroys its own GameObject.
 */
using UnityEngine;

namespace Valrinor.Common
{
	[RequireComponent(typeof (NZDontDestroyOnLoad))]
	public class NZSingletonMonobehaviour<T> : NZMonoBehaviour where T : MonoBehaviour
	{
		public static T Instance
		{
			get
			{
				lock (_lock)
				{
					// Null until the first Awake has run.
					return _instance;
				}
			}
		}
		
		
		#region MonoBehaviour
		private void Awake()
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					this.AddMissingComponent<NZDontDestroyOnLoad>();
					
					_instance = (this.AddMissingComponent<T>());
				}
				else if (_instance != this)
				{
					Destroy(gameObject);
				}
				
			}
		}
		#endregion

		private static T _instance;
		private static object _lock = new object();
		
	}
}
