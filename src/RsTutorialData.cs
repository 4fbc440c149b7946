/*
 * Holds one tutorial's steps sorted by step id and converts them to and from a single JSON string.
 * Save pairs each step's own JSON with its type name and serializes that list. Load reverses this,
 * using the type name to pick the concrete step class. Both set SavePointId to 0 on steps that do
 * not need saving.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using ZenteDex.Network;

public class RsTutorialData : MonoBehaviour {

	public int baseTutorialID;
	
	public int tutorialID;
	public SortedDictionary<int, RsTask_TutorialStep> TutorialStepDic = new SortedDictionary<int, RsTask_TutorialStep>();

	[HideInInspector]
	public string tutorialJsonString = string.Empty;

	public void Save() {
		List<TutorialJsonData> jsonList = new List<TutorialJsonData>();

		foreach( var step in TutorialStepDic ) {
			var tutoStep = step.Value;
			
			if(tutoStep.NeedSave == false) {
				// This changes the step object held in the dictionary, not only the JSON that is
				// written out.
				tutoStep.SavePointId = 0;
			}

			JsonData d = new JsonData();

			string jsonStr = RsNetFunction.ToJson( tutoStep );

			jsonList.Add( new TutorialJsonData( tutoStep.TutorialType, jsonStr ) );
		}

		tutorialJsonString = RsNetFunction.ToJson( jsonList );
	}

	public void Load() {
		if( string.IsNullOrEmpty( tutorialJsonString ) == false ) {
		
			var tempList = RsNetFunction.ToObject<List<TutorialJsonData>>( tutorialJsonString );
			
			for( int i = 0; i < tempList.Count; i++ ) {
				var typeName = tempList[i].classtype;
				RsTaskAssemInfo info = new RsTaskAssemInfo();
				// An entry whose type name is not in TutorialTaskClassNameDic is skipped without
				// notice.
				if( RsTaskUtils.TutorialTaskClassNameDic.TryGetValue(typeName, out info) ) {
					System.Type type = info.TaskType;
					
					var step =  JsonMapper.ToObject( type, tempList[i].JsonString) as RsTask_TutorialStep;
                   
                    // Load adds to the existing dictionary rather than clearing it, so on a
                    // duplicate step id the entry already there is kept.
                    if (TutorialStepDic.ContainsKey(step.TutorialStepId) == false) {
					    if(step.NeedSave == false) {
						    step.SavePointId = 0;
					    }
					
					    TutorialStepDic.Add(step.TutorialStepId, step);
                    }
				}
			}
		}
	}

	/// <summary>
	/// Returns true when a different step that needs saving already uses save point spId. Example:
	/// if steps 3 and 7 both have NeedSave set and SavePointId 2, then both (2, 3) and (2, 7)
	/// return true.
	/// </summary>
	public bool IsUsedSavePoint(int spId, int stepId) {
		foreach(var sp in TutorialStepDic) {
			var step = sp.Value;

			if(step.NeedSave && step.SavePointId == spId && step.TutorialStepId != stepId) {
				return true;
			}
		}

		return false;
	}
}


/// <summary>
/// Envelope that pairs a step's class name with that step's JSON, so Load can rebuild the right
/// type.
/// </summary>
public class TutorialJsonData
{
	public string classtype = string.Empty;
	public string JsonString = string.Empty;

	public TutorialJsonData() {

	}

	public TutorialJsonData(string type, string str) {
		this.classtype = type;
		this.JsonString = str;
	}
}
