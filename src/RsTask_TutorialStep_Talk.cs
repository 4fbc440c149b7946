/*
 * Tutorial step that shows or hides a speech balloon. When isStop is false, it maps SelectIndex to
 * a string key, looks up the message, and shows it over an NPC from the manager's NPC list or in
 * the tutorial comment window. When isStop is true, it closes both talk windows and waits half a
 * second. In skipping mode it only waits a frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
	
	[System.Serializable]
	[RsTaskTitle("말풍선 출력")]
	public class RsTask_TutorialStep_Talk : RsTask_TutorialStep
	{
		public bool 	isStop = false;
		public int 		NPCId;
		public string 	NPCName = string.Empty;
		public string 	Message = string.Empty;
		public TTalkType 	TalkType; // 튜토리얼 말풍선 유형( NPC와 UI )
		public float 	DisplayTime; // 몇 초간 말풍선을 출력할 것인지에 대한 정보
		public float 	offset_Y = 0f;
		public int 		SelectIndex;

		public RsTask_TutorialStep_Talk()
		{
		}

		public override IEnumerator _DoTask(RsProgressPrint print)
		{
			if(RsTutorialManager.GET.ignoreUntilNextSavePoint ) {
				yield return new WaitForEndOfFrame();
			}
			else {
				if( isStop == false ) { // 해당 메세지 띄우기
					// SelectIndex must be a valid index into stringKeyList. The lookup writes
					// straight into the serialized Message field, so the value set in the editor
					// is replaced at run time.
					int key = RsTutorialManager.GET.stringKeyList[SelectIndex];
					if( RsTutorialManager.GET.TutorialStrings.TryGetValue( key, out Message) == true ) {
						if(TalkType == TTalkType.NPC) {
							RsNPCAICtrl npc;
							if( RsTutorialManager.GET.TutorialNPCList.TryGetValue( NPCId, out npc ) == true ) {
								NPCName = npc.NPCName;

								// An empty message shows no popup, but NPCName has already been
								// updated from the NPC.
								if(string.Empty != Message) {
									RsUIMode.WindowPopupNPCTalk.TalkArrive( NPCName, Message, npc.CalcWorldToNgui(npc.TalkBtnPos) );
								}
							}
						}
						else if( TalkType == TTalkType.UI_Ballon ) {
							RsUIMode.WindowTutorialComment.SetOffsetY(offset_Y);
							RsUIMode.WindowTutorialComment.SetNPCObject(NPCId);
							ZenteDex.GameContext.CDTutorial.Get.Comment = Message;

                            // Turning the object off and back on around ShowWindow makes it go
                            // through a disable and enable, even when it was already active.
                            RsUIMode.WindowTutorialComment.transform.gameObject.SetActive(false);
							RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Popup_NPC_Comment, true);
                            RsUIMode.WindowTutorialComment.transform.gameObject.SetActive(true);
                        }
					}
				}
				else {
					RsUIMode.WindowPopupNPCTalk.Close();
					RsUIMode.WindowTutorialComment.Close();

					yield return new WaitForSeconds(0.5f);
                }

				yield return new WaitForEndOfFrame();
			}
		}

		public string GuiTitle()
		{
			return "말풍선 출력";
		}
		
		public override string GuiDesc()
		{
			return string.Format("{0}", " ");
		}
	}
