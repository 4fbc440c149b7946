/*
 * Handles the square's emoji button. It plays the chosen emotion on the local room character and
 * sends it over the network, either to the player in the open focus window or to everyone. The
 * emotion is played and sent only when the character is in one of two standing animations. When
 * the button targets a player, the focus windows are closed afterwards.
 */
using UnityEngine;
using System;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;


public class RsSquareEmojiHandler : MonoBehaviour 
{
    #region Member variables
	public Ref_UserEmotion Animation;
	public bool EmotionTarget=false; //특정인물에대한 감정표현시
    #endregion

	#region MonoBehaviour methods
    #endregion

	#region  public methods
	public void OnButton_Emoji()
	{
		if(RsObjectHandler.UniqueRoomCharHandler!=null)
		{
            // The emotion is played and sent only if the current animation matches stand01 or
            // sitchairstand01; in any other animation the press does nothing apart from the window
            // closing below.
            if (true == RsObjectHandler.UniqueRoomCharHandler.SkelAnimControl.IsMatchingOrRandomAnimation(Ref_AnimationLists.stand01) 
                || true == RsObjectHandler.UniqueRoomCharHandler.SkelAnimControl.IsMatchingOrRandomAnimation(Ref_AnimationLists.sitchairstand01))
                PlayerEmotion(Animation);
		}

		
		// The windows are closed whether or not the emotion was sent.
		if(EmotionTarget==true)
		{
			if(RsUIMode.WindowSquareMenuFocusChar.IsShowWindow==true)
			{
				RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusChar);
			}
			
			if(RsUIMode.WindowSquareMenuFocusCharObject.IsShowWindow==true)
			{
				RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusCharObject);
			}
			
		}	
	}
	#endregion
	
    #region private methods
	
	/// <summary>
	/// The network message uses the Animation field while the local animation uses the Emotion
	/// parameter; the only call here passes Animation, so both are the same. If both focus windows
	/// are open, the emotion is sent twice, once per window's playerID.
	/// </summary>
	void PlayerEmotion(Ref_UserEmotion Emotion)
	{
		//내가 플레이어에게 감정표현시 : SendActionType.Emotion, ((int)Animation).ToString(),특정인물
		//내가 전체에게 감정표현시 : SendActionType.Emotion, ((int)Animation).ToString(),  String.Empty
		if(EmotionTarget==true)
		{
			if(RsUIMode.WindowSquareMenuFocusChar.IsShowWindow==true)
			{
				RsSquareMgr.Get._SendActionEmotion(SendActionType.Emotion, ((int)Animation).ToString(),RsUIMode.WindowSquareMenuFocusChar.playerID); //개인 전용
			}
			
			if(RsUIMode.WindowSquareMenuFocusCharObject.IsShowWindow==true)
			{
				RsSquareMgr.Get._SendActionEmotion(SendActionType.Emotion, ((int)Animation).ToString(),RsUIMode.WindowSquareMenuFocusCharObject.playerID); //개인 전용
			}
			
		}
        else //전체에게
			RsSquareMgr.Get._SendActionEmotion(SendActionType.Emotion, ((int)Animation).ToString(), string.Empty); //전체에게
		
		// An id with no DBC_UserEmotion entry skips the local animation, although the message has
		// already been sent.
		DBC_UserEmotion _Emotionset = DBC_UserEmotion.GetData((int)Emotion);
		
		if(_Emotionset!=null)
		{
			if(RsObjectHandler.UniqueRoomCharHandler!=null && RsObjectHandler.UniqueRoomCharHandler.CharObj!=null)
			{
				// Stops any move coroutine first so the emotion animation is not replaced by
				// walking.
				RsObjectHandler.UniqueRoomCharHandler.CharObj.StopMoveCoroutine();
                RsObjectHandler.UniqueRoomCharHandler.CharObj.SkelAnimControl.SetAniState(_Emotionset.AnimName);
			}
		}

	}
	
	#endregion
}
