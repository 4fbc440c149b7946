using System;
using System.Collections.Generic;
using System.Threading;

namespace ZenteDex.Network
{
    /// <summary>
    /// Hands out unique long keys (client keys, request keys). All keys come from one sequence, so
    /// two names never get the same key; the sequence starts from the clock (milliseconds times
    /// 1000), so a later run does not repeat the keys of an earlier one. How many keys each
    /// (owner, purpose) pair took is kept for the debug output.
    /// </summary>
    public sealed class RsKeyGenerator
    {
        static readonly RsKeyGenerator s_Instance = new RsKeyGenerator();

        public static RsKeyGenerator Instance
        {
            get { return s_Instance; }
        }

        long m_LastKey;
        readonly Dictionary<string, int> m_IssuedCounts = new Dictionary<string, int>();

        RsKeyGenerator()
        {
            m_LastKey = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() * 1000L;
        }

        public long NewKey(string owner, string purpose)
        {
            long key = Interlocked.Increment(ref m_LastKey);
            string name = owner + "." + purpose;
            lock (m_IssuedCounts)
            {
                int count;
                m_IssuedCounts.TryGetValue(name, out count);
                m_IssuedCounts[name] = count + 1;
            }
            return key;
        }

        public int IssuedCount(string owner, string purpose)
        {
            lock (m_IssuedCounts)
            {
                int count;
                m_IssuedCounts.TryGetValue(owner + "." + purpose, out count);
                return count;
            }
        }
    }
}
