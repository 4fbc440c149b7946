/*
 * Its static constructor, run once on first use, destroys ScriptReload-flagged singletons.
 */
using UnityEngine;

public class RsMonoSingletonAutoRemover {
    static RsMonoSingletonAutoRemover()
    {
        RsMonoSingleton.ExecuteAutoRemove(RsMonoSingleton.AutoRemove.ScriptReload);
    }
}
