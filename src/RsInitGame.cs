/*
 * On Awake, moves the global game status from None to InitGame and leaves any other status
 * unchanged.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using PathologicalGames;

public class RsInitGame : MonoBehaviour
{
    // Use this for initialization
    private void Awake ()
    {
        if( RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.None ) {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.InitGame;
        }
    }
	
    private void Start ()
    {
	
    }
}
