using UnityEngine;

/// <summary>
/// UI Sound Data
/// </summary>
[System.Serializable]
public class RsUISoundData
{
    public AudioSource Prefab;

    /// <summary>
    /// Editor bookkeeping only; not saved, so it is false after loading until ArrayToDic sets it.
    /// </summary>
    [System.NonSerialized]
    public bool IsEditorDelete;

    public string SoundName = string.Empty;
}
