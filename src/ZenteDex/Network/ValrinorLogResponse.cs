/*
 * Holds only a log id string.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class ValrinorLogResponse
    {
        public string logId;
    }
}
