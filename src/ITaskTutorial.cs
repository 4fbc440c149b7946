/// <summary>
/// Tutorial task contract whose only member returns a GUI description string.
/// </summary>
public interface ITaskTutorial
{

    string GuiDesc();
}
