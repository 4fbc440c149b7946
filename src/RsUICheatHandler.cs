/*
 * Sends its configured cheat text to the cheat console window when clicked.
 */
using UnityEngine;


public class RsUICheatHandler : MonoBehaviour
{
	public string cheatMessage;
	
	public void OnClick()
	{
		RsUIMode.WindowCheatConsole.RequestCheatCommand(cheatMessage);
	}
}
