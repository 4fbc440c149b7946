/*
 * Five game phases, numbered zero to four in declaration order.
 */
namespace StayingAliveContexts
{
    public enum GameState
    {
        MainMenu,
        Settings,
        Game,
        Paused,
        GameOver
    }
}
