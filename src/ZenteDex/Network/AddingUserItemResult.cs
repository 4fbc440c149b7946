/*
 * Reports an item id and count, a list of 64-bit ids, and a ResourceResult.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class AddingUserItemResult
    {
        public int itemId;
        public int itemCnt;
        public List<Int64> ids;
        public ResourceResult resourceResult;
    }
}
