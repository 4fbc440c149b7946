/// <summary>
/// Holds when a tutorial opens, and SetByDB fills it from a tutorial data row. The open condition
/// is either a scene or a UI window, and SetByDB sets only the name field that matches it.
/// </summary>
public class TutorialOpenCondition
{
    public int BaseTutorialID;
    public bool isFriendTutorial;
    public TOpenCondition openCondition;
    public int StartTutorialId;
    public int EndTutorialId;

    public string SceneName = string.Empty;
    public string UIWindowType = string.Empty;

    public TutorialOpenCondition()
    {

    }

    public void SetByDB( ZenteDex.GameData.DBC_TutorialData dbData )
    {
        BaseTutorialID = dbData.TutorialId;

        // A start type of 0 means a scene, and any other value means a UI window.
        openCondition = ( ( dbData.TutorialStartType == 0 ) ? TOpenCondition.OPEN_SCENE : TOpenCondition.OPEN_UI );

        if ( openCondition == TOpenCondition.OPEN_SCENE )
        {
            SceneName = dbData.TutorialStartValue;
        }
        else if ( openCondition == TOpenCondition.OPEN_UI )
        {
            UIWindowType = dbData.TutorialStartValue;
        }
    }
}
