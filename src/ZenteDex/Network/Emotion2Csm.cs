/*
 * A chat2 emotion event that adds an emotionId and, unlike EmotionCsm, a targetPlayerId to
 * Common2Csm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Emotion2Csm : Common2Csm
	{
		public const long serialVersionUID = -5588740145235602281L;

		public string emotionId ;
		public string targetPlayerId ;

		public Emotion2Csm() : base() {}
	}
}
