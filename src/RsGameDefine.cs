/// <summary>
/// Small game-state enums. eRsZoneState holds single bits 1, 2 and 4, which combine by OR, and
/// eSkelAnimEvent.Complete is an alias with the same value as CompleteNext.
/// </summary>
[System.Flags]
public enum eRsZoneState
{
    Closed  = 0x1,
    Build   = 0x2,
    Opened  = 0x4,
}

public enum eSearchInfoState
{
    SearchReady,
    SearchSuccess,
    SearchFail,
}

public enum eSkelAnimEvent
{
    WithRandom,
    CompleteNext,
    Complete = CompleteNext,
}

public enum eTaskCheckFlag
{
    Or,
    And,
}

public enum eUIAtlasQuality
{
    Low,
    High,
}

public enum eUserRequestState
{
    None,
    SignUp,
    Normal,

    Max,
}

public enum eVisibleColor
{
    Field,
    InGame,

    Max,
}
