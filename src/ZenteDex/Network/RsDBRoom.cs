/*
 * Collects fields by Field_UniqueKey and hands them back by that key; adding a field whose key is
 * already present keeps the existing entry and drops the new one.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
    // 방
    [Version(1)]
    public class RsDBRoom
    {
        // key : Field_UniqueKey
        public Dictionary<int, RsDBField> RoomDic = new Dictionary<int, RsDBField>();

        public RsDBRoom()
        {
        }

        /// <summary>
        /// MemberwiseClone would leave both objects sharing one dictionary, so the clone takes the
        /// one returned by RsNetFunction.DeepCopyDictionary.
        /// </summary>
        public object Clone()
        {
            RsDBRoom result = (RsDBRoom)this.MemberwiseClone();

            result.RoomDic = RsNetFunction.DeepCopyDictionary(RoomDic);
            return result;
        }

        public void AddRoom(RsDBField field)
        {
            if (RoomDic.ContainsKey(field.Field_UniqueKey))
            {
                //기존에 존재하는 필드라면
                return;
            }

            RoomDic.Add(field.Field_UniqueKey, field);
        }

        public RsDBField GetRoom(int uniqueKey)
        {
            RsDBField dBField = null;
            if (RoomDic.TryGetValue(uniqueKey, out dBField) == false)
            {
                return null;
            }

            return dBField;
        }

        /// <summary>
        /// Same lookup as GetRoom, shaped as a TryGetValue-style call.
        /// </summary>
        public bool GetFieldByUniqueKey(int uniqueKey, out RsDBField field)
        {
            return RoomDic.TryGetValue(uniqueKey, out field);
        }

    }
}
