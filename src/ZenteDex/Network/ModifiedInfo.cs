/*
 * A generic change set: added and updated entries keyed by TKey, plus a list of removed keys.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ModifiedInfo<TKey, TValue>
    {
        public Dictionary<TKey, TValue> added;
        public Dictionary<TKey, TValue> updated;
        public List<TKey> removed;
    }
}
