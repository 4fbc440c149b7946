/*
 * Serializable asset data: a list name, saved tasks stored as class-name and JSON-text pairs, and
 * directly serialized task instances.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class RsTaskSaveData
{
    public string TaskClassName;

    public string TaskJsonData;
}

public class RsTaskListAsset : ScriptableObject
{
    public string TaskListName = string.Empty;

    public List<RsTaskSaveData> TaskSaveDatas = new List<RsTaskSaveData>();

    public RsTask_WaitTime WaitTime = new RsTask_WaitTime();

    public RsTask_WindowShow WindowShow = new RsTask_WindowShow();

    public List<RsTask_Base> TaskList = new List<RsTask_Base>();
}
