using UnityEngine;

public class RsStartRoom : RsStartBase
{
    public void Start()
    {
        // RoomInit 상태의 적용은 Lobby는 룸Init 이전부터 Hero Spawn등의 연출이 별도로 적용되어 있다...

        if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.None)
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.InitGame;
        else
        {
            // Apps.... 급하게 처리하기 위하여.. Initgame은 Loading에서 처리하게 변경
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.PlayingStart;
        }
        
    }
}
