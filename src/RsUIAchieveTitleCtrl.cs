/*
 * Writes a name and a title into two labels, skipping any label left unassigned.
 */
using UnityEngine;

public class RsUIAchieveTitleCtrl : MonoBehaviour {

	public UILabel name;
	public UILabel title;

	public void SetData(string _name, string _title)
	{
		if ( name != null )
			name.text = _name;

		if ( title != null )
			title.text = _title;
	}
}
