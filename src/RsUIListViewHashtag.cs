using UnityEngine;

/// <summary>
/// Clicking a tag opens the hashtag result window with the label's current text.
/// </summary>
public class RsUIListViewHashtag : MonoBehaviour {

	public UILabel laTag;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick()
	{
		RsUIMode.WindowTimelineHashTagResult.Open(laTag.text);		
	}
}
