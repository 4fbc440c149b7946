/*
 * Routes a back-button press to one on-screen button. Each enabled handler registers itself in a
 * static list of weak references, and disabling removes it. ExecuteBackButtonHandler keeps only
 * live handlers that are active in the hierarchy, have a UIButton and sit under a UIPanel. It
 * picks the one whose panel has the greatest depth and sends it "OnClick". It returns true only
 * when a message was sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsUIBackButtonHandler : MonoBehaviour
{
	public static bool BlockExecuteBackButtonHandler = false;
	/// <summary>
	/// Weak references let destroyed handlers drop out of the list without pinning them in memory;
	/// dead entries are pruned on removal.
	/// </summary>
	private static List<System.WeakReference> msBackButtonHandlerList = new List<System.WeakReference>();
	private static void AddBackButtonHandler(RsUIBackButtonHandler handler)
	{
		msBackButtonHandlerList.Add(new System.WeakReference(handler));
	}
	
	private static void RemoveBackButtonHandler(RsUIBackButtonHandler handler)
    {
		// Matches are gathered first and removed afterwards, because the list cannot be changed
		// while the loop walks it. Every entry for this handler and every dead entry are removed
		// together.
		List<System.WeakReference> removeList = new List<System.WeakReference>();
		for (int i = 0; i < msBackButtonHandlerList.Count; ++i)
		{
			System.WeakReference refeerence = msBackButtonHandlerList[i];
			if (refeerence != null)
			{
				if (refeerence.Target != null)
				{
					RsUIBackButtonHandler target = refeerence.Target as RsUIBackButtonHandler;
					if (handler == target)
					{
						removeList.Add(refeerence);
					}
				}
				else if (refeerence.Target == null)
				{
					removeList.Add(refeerence);
				}
			}
		}

		for (int i = 0; i < removeList.Count; ++i)
		{
			System.WeakReference weakRefren = removeList[i];
			msBackButtonHandlerList.Remove(weakRefren);
		}
	}
	
	private void OnEnable()
	{
		AddBackButtonHandler(this);
	}
	
	private void OnDisable()
	{
		RemoveBackButtonHandler(this);
	}
	
	private int GetPanelDepth()
	{
		if (IsValidHandler == true)
		{
			UIPanel panel = gameObject.GetComponentInParent<UIPanel>();
			if (panel != null)
			{
				return panel.depth;
			}
		}

		// int.MinValue sorts an invalid handler below any real panel depth.
		return int.MinValue;
	}

	private bool IsValidHandler
	{
		get
		{
			if (gameObject.activeInHierarchy == false) return false;

			UIButton button = gameObject.GetComponent<UIButton>();
			if (button == null) return false;

			UIPanel panel = gameObject.GetComponentInParent<UIPanel>();
			if (panel == null) return false;

			return true;
		}
	}

	private static RsUIBackButtonHandler GetHandler(System.WeakReference weakRef)
    {
		if (weakRef != null && weakRef.Target != null)
		{
			return weakRef.Target as RsUIBackButtonHandler;
		}

		return null;
	}
	
	public static bool ExecuteBackButtonHandler()
	{
		if (msBackButtonHandlerList.Count <= 0)
		{
			return false;
		}

		List<RsUIBackButtonHandler> validHandlerList = new List<RsUIBackButtonHandler>();
		for (int i = 0; i < msBackButtonHandlerList.Count; ++i)
		{
			System.WeakReference weakRef = msBackButtonHandlerList[i];

			RsUIBackButtonHandler handler = GetHandler(weakRef);
			if (handler != null && handler.IsValidHandler == true)
			{
				validHandlerList.Add(handler);
			}
		}

		if (validHandlerList.Count <= 0)
		{
			return false;
		}
		
		validHandlerList.Sort(delegate(RsUIBackButtonHandler left, RsUIBackButtonHandler right)
		{
			// Negating the comparison sorts by descending depth. For example, depths 5 and 10 put
			// the depth-10 handler first. List.Sort is not stable, so the order among equal depths
			// is not fixed.
			return -(left.GetPanelDepth().CompareTo(right.GetPanelDepth()));
		});

		RsUIBackButtonHandler result = validHandlerList[0];
		if (result != null)
		{
			result.gameObject.SendMessage("OnClick");
			return true;
		}

		return false;
	}
}
