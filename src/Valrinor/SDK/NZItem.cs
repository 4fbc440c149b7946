/*
 * Gives a read-only view of one item entry in a server dictionary: an id, a code, a quantity, two
 * timestamps and a state, each read from a fixed wire key on every property access. NZMessage
 * builds one of these for each element of its "items" list.
 */
using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.Internal;

namespace Valrinor.SDK
{
    [Serializable()]
    public sealed class NZItem : NZObject<string, object>
    {
        public enum NZItemState
        {
            Unconfirmed = 0,
            Confirmed = 1,
            Expired = 2,
            Registered = 0,
            Sent = 0,
        }

        private static readonly string keyItemId = "itemId";
        private static readonly string keyItemCode = "itemCode";
        private static readonly string keyQuantity = "quantity";
        /// <summary>
        /// The wire names differ from the properties: expiryTime reads "expiredTime" and
        /// validateTime reads "validityTime".
        /// </summary>
        private static readonly string keyExpiryTime = "expiredTime";
        private static readonly string keyValidateTime = "validityTime";
        private static readonly string keyState = "state";

        internal NZItem(Dictionary<string, object> dic) : base(dic)
        {
        }

        public string itemId
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyItemId, null);
            }
        }

        public string itemCode
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyItemCode, null);
            }
        }

        /// <summary>
        /// Numeric fields pass 0L as the default to GetValueOrDefault and are read as long.
        /// </summary>
        public long quantity
        {
            get
            {
                return this.GetValueOrDefault<string, long>(keyQuantity, 0L);
            }
        }

        public long validateTime
        {
            get
            {
                return this.GetValueOrDefault<string, long>(keyValidateTime, 0L);
            }
        }

        public long expiryTime
        {
            get
            {
                return this.GetValueOrDefault<string, long>(keyExpiryTime, 0L);
            }
        }

        /// <summary>
        /// Expired is the default passed here, not the zero value Unconfirmed.
        /// </summary>
        public NZItemState state
        {
            get
            {
                return this.GetValueOrDefault<string, NZItemState>(keyState, NZItemState.Expired);
            }
        }
    }
}
