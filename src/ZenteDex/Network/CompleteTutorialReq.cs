/*
 * Carries a tutorial id and step. This class declares no Url of its own.
 */
namespace ZenteDex.Network
{
    public class CompleteTutorialReq : Req_Valrinor
    {
        public int tutorialId;

        public int tutorialStep;
    }
}
