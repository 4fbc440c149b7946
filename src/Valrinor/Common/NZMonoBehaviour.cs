using UnityEngine;

namespace Valrinor.Common
{
	public class NZMonoBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Returns the T already on this GameObject or adds one, so repeated calls never add a
		/// second.
		/// </summary>
		public T AddMissingComponent<T>() where T : Component
		{
			GameObject gameObject = this.gameObject;
			
			// Return the component if it is already added.
			T component = gameObject.GetComponent<T>();
			if (component == null)
			{
				// Add the component if it does not exist yet.
				component = gameObject.AddComponent<T>();
			}
			return component;
		}
	}
}
