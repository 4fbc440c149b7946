/*
 * A visitor id with its registration time.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserVisitHistory
    {
        public string visitorId;
        public long regTime;
    }
}
