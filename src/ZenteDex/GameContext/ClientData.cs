/*
 * Holds the local user's data, a HUD display built from that user's profile, level info and
 * inventory, and friend-home data. Construction and Clear both run Init, which swaps in new
 * instances, so references taken before Clear keep pointing at the old objects.
 */
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
    public class ClientData : Context
    {
        //-- 끝 데이터 --

        public ClientData()
        {
            Init();
        }

        public CDUser		MyData		
		{
			get; 
			private set; 
		}

        public CDHudDisplay MyHudDisplay
        {
            get;
            private set;
        }

        //-- 기타 끝용 --

        public CDFriendHome  FriendData
        {
            get;
            private set;
        }


        public void Clear()
        {
            Init();

            MyHudDisplay.UpdateForce();
        }

        //-- 기타 끝용 --

        private void Init()
        {
            MyData = new CDUser();

            MyHudDisplay = new CDHudDisplay(MyData.Profile, MyData.LevelInfo, MyData.Inventory);

            FriendData 	= new CDFriendHome();
        }

        public void UpdateForce()
        {
            MyHudDisplay.UpdateForce();
        }
    }
}
