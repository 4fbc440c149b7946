/*
 * Tutorial reward request with id and step. It declares no Url itself.
 */
namespace ZenteDex.Network
{
    public class RewardTutorialReq : Req_Valrinor
    {
        public int tutorialId;

        public int tutorialStep;
    }
}
