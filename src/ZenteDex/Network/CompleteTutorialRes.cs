/*
 * Completion reply that echoes back the tutorial id and tutorial step.
 */
namespace ZenteDex.Network
{
    public class CompleteTutorialRes : Res_Valrinor
    {
        public int tutorialId;

        public int tutorialStep;
    }
}
