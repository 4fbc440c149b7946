/*
 * Holds a type value and three greeting strings.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserGreeting
    {
        public const long serialVersionUID = -7401043834223551362L;

        /// <summary>
        /// The values start at 1, so an unset typeValue of 0 is neither HEART nor EAT; typeValue is
        /// also a plain int, not this enum.
        /// </summary>
        public enum GreetingType
        {
            HEART = 1,
            EAT = 2
        }

        public int typeValue;
        public string greeting1;
        public string greeting2;
        public string greeting3;
    }
}
