/*
 * Switches a UI panel between named sub states, each a RsUISubStateData listing child objects with
 * a target activation mode, optional tint colours, an align component to refresh and two callback
 * lists. SetState finds the first entry whose StateName matches and hands it to SetStateData.
 * SetStateData tints, activates or deactivates each child, realigns and fires onStateChange. It
 * then fires onStateChangeComplete either at once or, through Unity's Invoke, after the longest
 * self tween. The static mCurrent points at the raising component only while those callbacks run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// UI 서브 상태를 제어 하는 컴포넌트 실제 값은 RsUISubStateData 에서 설정 한다

public class RsUISubState : MonoBehaviour
{
	protected Dictionary<string, RsUISubStateData> StateDic = new Dictionary<string, RsUISubStateData>();
	private RsUISubStateData invokeWaitData;

	/// <summary>
	/// Set to the raising component only while an onStateChange or onStateChangeComplete list
	/// executes and reset to null right after, so listeners can read which component fired; outside
	/// callbacks it is null.
	/// </summary>
	public static RsUISubState mCurrent;

	public List<GameObject> ChildObjects;
	public List<RsUISubStateData> StateList;
	public static string _strWindowShow = "Window Show";

	/// <summary>
	/// Names come back in StateList order, or null when StateList is unassigned; an empty list
	/// gives an empty array.
	/// </summary>
	public string[] SubStateNames
	{
		get	
		{
			if( StateList != null )
			{
				string[] strs = new string[StateList.Count];
				for( int i = 0; i < StateList.Count; ++i )
				{
					strs[i] = StateList[i].StateName;
				}

				return strs;
			}

			return null;
		}
	}

	/// <summary>
	/// Set at the start of SetStateData, so it holds the last state actually applied; a name that
	/// fails to match leaves it unchanged.
	/// </summary>
	public string LastSubStateName {get; protected set;}

	public bool IgnoreWindowShowHideAction = false;

	void Awake()
	{
	}

	/// <summary>
	/// Does nothing when no entry carries the window show name, so panels without that state ignore
	/// the call; SetStateByWindowHide works the same way for the hide name.
	/// </summary>
	public void SetStateByWindowShow( bool instant = false )
	{
		string stateName = RsUIUtils.eRsUISubState_GetName(eRsUISubState.Window_Show);
		if( IsSubStateName( stateName ) )
		{
			SetState( stateName, instant );
		}
	}

	public void SetStateByWindowHide( bool instant = false )
	{
		string stateName = RsUIUtils.eRsUISubState_GetName(eRsUISubState.Window_Hide);
		if( IsSubStateName( stateName ) )
		{
			SetState( stateName, instant );
		}
	}

	/// <summary>
	/// The state is looked up by the enum member's ToString text, so the entry's StateName must
	/// equal that text exactly.
	/// </summary>
	public bool SetState( eRsUISubState state, bool instant = false )
	{
		return SetState( state.ToString(), instant );
	}

	// UI 서브 상태를 교체 한다
	public bool SetState( string stateName, bool instant = false )
	{
		// Linear search over StateList; with duplicate names only the first match is applied.
		// Returns false and changes nothing for a null or empty name, an unassigned list or no
		// match.
		if( !string.IsNullOrEmpty( stateName ) )
		{
			if( StateList != null )
			{
				for( int inx = 0; inx < StateList.Count; ++inx )
				{
					RsUISubStateData stateData = StateList[inx];
					if( stateData.StateName == stateName )
					{
						SetStateData( stateData, instant );
						return true;
					}
				}
			}
		}

		return false;
	}

	// UI 서브 상태를 교체 한다
	void SetStateData( RsUISubStateData stateData, bool instant = false )
	{
		// Up to four passes run over StateObjects: colour, a trial activation, a revert, and the
		// final activation whose tween lengths decide when completion fires. A null stateData does
		// nothing.
		if( stateData != null )
		{
			LastSubStateName = stateData.StateName;
			for( int inx = 0; inx < stateData.StateObjects.Count; ++inx )
			{
				RsUISubStateObj stateObj = stateData.StateObjects[inx];
				// Colour is applied only to entries whose mOption has the UseColor bit, whatever
				// their mObjState; an RsObjectHandler that uses colour takes precedence over the
				// UIWidget, and a UILabel also receives mEffectColor.
				if( stateObj != null && stateObj.mObject != null && (stateObj.mOption & RsUISubStateObj.eOption.UseColor) == RsUISubStateObj.eOption.UseColor)
				{
					RsObjectHandler handler = stateObj.mObject.GetComponent<RsObjectHandler>();
					if( handler != null && handler.IsUseColor )
					{
						handler.SettingVisibleColor( stateObj.mTintColor );
					}
					else
					{
						UIWidget widget = stateObj.mObject.GetComponent<UIWidget>();
						if( widget != null )
						{
							widget.color = stateObj.mTintColor;
						}

						UILabel label = widget as UILabel;
						if( label != null )
						{
							label.effectColor = stateObj.mEffectColor;
						}
					}
				}
			}

			// The non-instant path first puts each child in its end state, so ReAlign and the
			// onStateChange listeners below run against the final layout; the pass after the
			// callbacks undoes this before the real transition.
			if( instant == false )
			{
				for( int inx = 0; inx < stateData.StateObjects.Count; ++inx )
				{
					RsUISubStateObj stateObj = stateData.StateObjects[inx];
					if( stateObj != null && stateObj.mObject != null )
					{
						switch( stateObj.mObjState )
						{
						case RsUISubStateObj.eObjState.SelfEnable:
							RsUtil.SetActiveWithTweenPlayer( stateObj.mObject, true, true, true );
							break;
						case RsUISubStateObj.eObjState.SelfDisable:
							RsUtil.SetActiveWithTweenPlayer( stateObj.mObject, false, true, true );
							break;
						case RsUISubStateObj.eObjState.Active:
							RsUtil.SetActive( stateObj.mObject, true );
							break;
						case RsUISubStateObj.eObjState.InActive:
							RsUtil.SetActive( stateObj.mObject, false );
							break;
						}
					}
				}
			}

			if( stateData.AdjustAlign )
			{
				stateData.AdjustAlign.ReAlign();
			}

			mCurrent = this;
			EventDelegate.Execute( stateData.onStateChange );
			mCurrent = null;

			// Reverts the trial pass: Active and InActive children are switched back to the
			// opposite state, and self tween children that have a tween player are reset to their
			// tween's begin value for that direction, so the final pass starts from there.
			if( instant == false )
			{
				for( int inx = 0; inx < stateData.StateObjects.Count; ++inx )
				{
					RsUISubStateObj stateObj = stateData.StateObjects[inx];
					if( stateObj != null && stateObj.mObject != null )
					{
						switch( stateObj.mObjState )
						{
						case RsUISubStateObj.eObjState.SelfEnable:
							if( stateObj.mObject.IsHaveTweenPlayer() )
							{
								stateObj.mObject.ApplyBeginValueTweenPlayer( RsUITweenAnimPlayer.eTweenSelfState.Enable );
							}
							break;
						case RsUISubStateObj.eObjState.SelfDisable:
							if( stateObj.mObject.IsHaveTweenPlayer() )
							{
								stateObj.mObject.ApplyBeginValueTweenPlayer( RsUITweenAnimPlayer.eTweenSelfState.Disable );
							}
							break;	
						// enable 될때 transform 이 active 이기 때문에 UIAfterDelayedActive.Ignore() 이 실행 안되도록 모두 처리 해준다
						case RsUISubStateObj.eObjState.Active:
							RsUtil.SetActive( stateObj.mObject, false );
							break;
						case RsUISubStateObj.eObjState.InActive:
							RsUtil.SetActive( stateObj.mObject, true );
							break;
						}
					}
				}
			}

			// Completion waits for the longest self tween among SelfEnable and SelfDisable
			// children; for example durations of 0.3 and 0.5 seconds give a 0.5 second delay.
			// Active, InActive and NoSetting children add nothing.
			float toCompleteDelay = 0f;
			for( int inx = 0; inx < stateData.StateObjects.Count; ++inx )
			{
				RsUISubStateObj stateObj = stateData.StateObjects[inx];
				if( stateObj != null && stateObj.mObject != null )
				{
					switch( stateObj.mObjState )
					{
					case RsUISubStateObj.eObjState.SelfEnable:
						toCompleteDelay = Mathf.Max( toCompleteDelay, RsUtil.GetTweenSelfDuration( stateObj.mObject, RsUITweenAnimPlayer.eTweenSelfState.Enable ) );
						RsUtil.SetActiveWithTweenPlayer( stateObj.mObject, true, instant, false );
						break;
					case RsUISubStateObj.eObjState.SelfDisable:
						toCompleteDelay = Mathf.Max( toCompleteDelay, RsUtil.GetTweenSelfDuration( stateObj.mObject, RsUITweenAnimPlayer.eTweenSelfState.Disable ) );
						RsUtil.SetActiveWithTweenPlayer( stateObj.mObject, false, instant, false );
						break;
					case RsUISubStateObj.eObjState.Active:
						RsUtil.SetActive( stateObj.mObject, true );
						break;
					case RsUISubStateObj.eObjState.InActive:
						RsUtil.SetActive( stateObj.mObject, false );
						break;
					}
				}
			}

			// CancelInvoke drops any completion still pending from an earlier change on this
			// component, so after two quick SetState calls only the newer state's
			// onStateChangeComplete fires.
			if( toCompleteDelay <= 0f )
			{
				CancelInvoke();
				invokeWaitData = null;
				mCurrent = this;
				EventDelegate.Execute( stateData.onStateChangeComplete );
				mCurrent = null;
			}
			else
			{
				CancelInvoke();
				invokeWaitData = stateData;
				Invoke( "Invoke_OnStateChangeComplete", toCompleteDelay );
			}
		}
	}

	/// <summary>
	/// Runs the stored state's completion callbacks, then clears invokeWaitData; the null check
	/// makes a call with nothing pending a no-op.
	/// </summary>
	void Invoke_OnStateChangeComplete()
	{
		if( invokeWaitData != null )
		{
			mCurrent = this;
			EventDelegate.Execute( invokeWaitData.onStateChangeComplete );
			mCurrent = null;

			// When this panel is inactive in the hierarchy at completion time, self tween children
			// are set again with the instant argument true, leaving them in their target active
			// state.
			if( !gameObject.activeInHierarchy )
			{
				for( int inx = 0; inx < invokeWaitData.StateObjects.Count; ++inx )
				{
					RsUISubStateObj stateObj = invokeWaitData.StateObjects[inx];
					if( stateObj != null && stateObj.mObject != null )
					{
						switch( stateObj.mObjState )
						{
						case RsUISubStateObj.eObjState.SelfEnable:
							RsUtil.SetActiveWithTweenPlayer( stateObj.mObject, true, true, false );
							break;
						case RsUISubStateObj.eObjState.SelfDisable:
							RsUtil.SetActiveWithTweenPlayer( stateObj.mObject, false, true, false );
							break;
						}
					}
				}
			}

			invokeWaitData = null;
		}
	}

	/// <summary>
	/// Null entries are skipped and names are compared exactly, case included.
	/// </summary>
	public bool IsSubStateName( string name )
	{
		if( StateList != null )
		{
			for( int i = 0; i < StateList.Count; ++i )
			{
				RsUISubStateData stateData = StateList[i];
				if( stateData != null && stateData.StateName == name )
				{
					return true;
				}
			}
		}

		return false;
	}
}

/// <summary>
/// One named state: the children to change, an optional align component refreshed after the trial
/// activation, and callbacks fired midway (onStateChange) and after the longest self tween
/// (onStateChangeComplete).
/// </summary>
[Serializable]
public class RsUISubStateData
{
	[RsEnumString( typeof( eRsUISubState ) )]
	public string StateName = string.Empty;

	public RsUIChildWidgetAlign AdjustAlign;

	//자식의 Object 변경 상태 리스트 
	public List<RsUISubStateObj> StateObjects = new List<RsUISubStateObj>();
	
	public List<EventDelegate> onStateChange = new List<EventDelegate>();
	public List<EventDelegate> onStateChangeComplete = new List<EventDelegate>();

	public RsUISubStateData(){

	}

	public RsUISubStateData( string name ){
		StateName = name;
	}

}

[Serializable]
public class RsUISubStateObj
{
	/// <summary>
	/// SelfEnable and SelfDisable go through the tween player and count toward the completion
	/// delay; Active and InActive switch the object directly.
	/// </summary>
	public enum eObjState
	{
		SelfEnable,
		SelfDisable,
		Active,
		InActive,
		/// <summary>
		/// No switch in RsUISubState handles this value, so activation is left alone; colour still
		/// applies if UseColor is set.
		/// </summary>
		NoSetting,
	}

	[Flags]
	public enum eOption
	{
		/// <summary>
		/// A bit flag, tested with a mask in SetStateData.
		/// </summary>
		UseColor = 1 << 0,
	}

	public eObjState mObjState = eObjState.SelfEnable;	//Object 변경할 상태
	public GameObject mObject = null;	//대상 Object
	public Color mTintColor = RsColor.white;	//칼라값
	public Color mEffectColor = RsColor.white;

	public eOption mOption;

	[NonSerialized]
	public bool backupActiveSelf = false;

	public RsUISubStateObj()
	{
	}

	/// <summary>
	/// Picks mObjState from the object's current activeSelf, SelfEnable when active and SelfDisable
	/// when inactive; a null object keeps the SelfEnable default.
	/// </summary>
	public RsUISubStateObj( GameObject obj )
	{
		mObject = obj;
		if( mObject != null )
		{
			if( mObject.activeSelf )
			{
				mObjState = eObjState.SelfEnable;
			}
			else
			{
				mObjState = eObjState.SelfDisable;
			}
		}
	}
}
