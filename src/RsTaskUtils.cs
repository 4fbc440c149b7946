/*
 * Uses reflection once over all loaded assemblies to build three lookup tables of task types. The
 * first covers every type assignable to RsTask_Base, keyed by its full name. The other two cover
 * only subclasses of RsTask_TutorialStep, one keyed by class name and one by title. Each public
 * property calls InitTaskAssemInfo first, so the tables are built lazily on first access.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Reflection;

/// <summary>
/// Allowed on classes only. InitTaskAssemInfo reads it for tutorial-step subclasses; without it, a
/// tutorial-step type is left out of both tutorial tables.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RsTaskTitleAttribute : Attribute
{
    public RsTaskTitleAttribute(string title)
    {
        Title = title;
    }
    public string Title
    {
        get;
        private set;
    }
}

public class RsTaskAssemInfo
{
    public string TaskClassName;

    public Type TaskType;

    public string TaskTitle;
}

public static class RsTaskUtils
{
    private static Dictionary<string, RsTaskAssemInfo> mAllTaskTypeDic = null;
    public static Dictionary<string, RsTaskAssemInfo> AllTaskDic
    {
        get 
        {
            InitTaskAssemInfo();
            return mAllTaskTypeDic; 
        }
    }


    private static Dictionary<string, RsTaskAssemInfo> mTutorialTaskClassNameDic = null;
    public static Dictionary<string, RsTaskAssemInfo> TutorialTaskClassNameDic
    {
        get
        {
            InitTaskAssemInfo();
            return mTutorialTaskClassNameDic;
        }
    }


    private static Dictionary<string, RsTaskAssemInfo> mTutorialTaskTitleDic = null;
    public static Dictionary<string, RsTaskAssemInfo> TutorialTaskTitleDic
    {
        get
        {
            InitTaskAssemInfo();
            return mTutorialTaskTitleDic;
        }
    }


    public static void InitTaskAssemInfo()
    {
        // Rebuilds all three tables if any one of them is null. Once all three exist, later calls
        // do nothing.
        if (mAllTaskTypeDic == null || mTutorialTaskClassNameDic == null || mTutorialTaskTitleDic == null)
        {
            mAllTaskTypeDic = new Dictionary<string, RsTaskAssemInfo>();
            mTutorialTaskClassNameDic = new Dictionary<string, RsTaskAssemInfo>();
            mTutorialTaskTitleDic = new Dictionary<string, RsTaskAssemInfo>();

            Assembly[] assems = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assem in assems)
            {
                // An exception, such as from GetTypes, is swallowed, so that assembly's remaining
                // types are skipped and the scan moves on to the next assembly.
                try
                {
                    Type[] allTypes = assem.GetTypes();
                    foreach (Type t in allTypes)
                    {
                        // This test also accepts RsTask_Base itself and any abstract subtypes.
                        if (typeof(RsTask_Base).IsAssignableFrom(t))
                        {
                            RsTaskAssemInfo taskAssemInfo = new RsTaskAssemInfo();
                            // Type.ToString gives the namespace-qualified name, and that string is
                            // the key of both class-name tables.
                            taskAssemInfo.TaskClassName = t.ToString();
                            taskAssemInfo.TaskType = t;
                            taskAssemInfo.TaskTitle = string.Empty;

                            // IsSubclassOf excludes RsTask_TutorialStep itself. Inherited
                            // attributes count because the lookup passes true for inherit.
                            if (t.IsSubclassOf(typeof(RsTask_TutorialStep)))
                            {
                                object[] taskTitleAttrs = t.GetCustomAttributes(typeof(RsTaskTitleAttribute), true) as object[];
                                if (taskTitleAttrs == null || taskTitleAttrs.Length <= 0)
                                {
                                    Debug.LogError(string.Format("Need RsTaskTitle Attribute!!! [ {0} ]", t));
                                }
                                else
                                {
                                    RsTaskTitleAttribute taskTitleAttr = taskTitleAttrs[0] as RsTaskTitleAttribute;
                                    taskAssemInfo.TaskTitle = taskTitleAttr.Title;

                                    mTutorialTaskClassNameDic[taskAssemInfo.TaskClassName] = taskAssemInfo;
                                    // When two tutorial types share a title, the one enumerated
                                    // later silently replaces the earlier one.
                                    mTutorialTaskTitleDic[taskAssemInfo.TaskTitle] = taskAssemInfo;
                                }
                            }

                            // Every matching type lands here, including tutorial steps whose title
                            // attribute is missing; those keep an empty title.
                            mAllTaskTypeDic[taskAssemInfo.TaskClassName] = taskAssemInfo;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
