/*
 * Lazily created singleton that holds promotional image entries and filters out those already
 * shown today. The last-shown day of each image id is kept in RsGlobalLocalDBMgr.AdPromotionInfos
 * as a month-day number. GetImageUrl returns the entries not yet marked for today, and
 * SetDisplayedToday records one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZenteDex;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.GameContext
{
	public class CDInducingImage : EZData.Context
	{
		private static CDInducingImage instance;

		public static CDInducingImage Get
		{
			get
			{
				if (null == instance)
				{
					instance = new CDInducingImage();
				}

				return instance;
			}
		}

        /// <summary>
        /// When this is null, GetImageUrl returns an empty array.
        /// </summary>
        public List<InducingImage> ImageInfos;

        /// <summary>
        /// 오늘 날짜를 숫자(ex. 10월 10일 = 1010)형태로 가져온다.
        /// </summary>
        public int GetTodayNum()
        {
            // Uses the local date and leaves out the year: March 5 gives 305, so an image marked
            // on that day is also treated as shown on the same date in a later year.
            DateTime today = DateTime.Today;

            return today.Month * 100 + today.Day;
        }

        /// <summary>
        /// 인덕싱 이미지 URL 가져옴
        /// </summary>
        public InducingImage[] GetImageUrl()
        {
            List<InducingImage> inducingImageList = new List<InducingImage>();
                                   
            if (null != ImageInfos)
            {
                for (int i = 0; i < ImageInfos.Count; i++)
                {
                    // An entry is kept if its id was never recorded or was last recorded on a
                    // different day.
                    if (!RsGlobalLocalDBMgr.Get.AdPromotionInfos.ContainsKey(ImageInfos[i].id)
                        || RsGlobalLocalDBMgr.Get.AdPromotionInfos[ImageInfos[i].id] != GetTodayNum())
                    {
                        inducingImageList.Add(ImageInfos[i]);
                    }
                }
            }

            return inducingImageList.ToArray();
        }

        /// <summary>
        /// imageId에 해당하는 이미지를 오늘 날짜로 사용했다고 셋팅.
        /// </summary>
        public void SetDisplayedToday(int imageId)
        {
            // Adds the id or overwrites its entry, so repeated calls on the same day are harmless.
            int todayKey = GetTodayNum();

            if (RsGlobalLocalDBMgr.Get.AdPromotionInfos.ContainsKey(imageId))
            {
                RsGlobalLocalDBMgr.Get.AdPromotionInfos[imageId] = todayKey;
            }
            else
            {
                RsGlobalLocalDBMgr.Get.AdPromotionInfos.Add(imageId, todayKey);
            }
        }

    }
}
