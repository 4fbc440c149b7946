/*
 * When the bound boolean is true, shows every object in activate and hides every object in
 * deactivate, and does the reverse when it is false.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class RsNguiToggleBinding : NguiBooleanBinding
{
    public List<GameObject> activate;
    public List<GameObject> deactivate;

    protected override void ApplyNewValue(bool newValue)
    {
        // Both lists must be assigned, since Count is read without a null check.
        for (int i = 0; i < activate.Count; ++i)
        {
            RsUtil.SetActiveWithTweenPlayer(activate[i], newValue);
        }

        for (int i = 0; i < deactivate.Count; ++i)
        {
            RsUtil.SetActiveWithTweenPlayer(deactivate[i], !newValue);
        }
    }


    public bool SetToggleByEditor(bool newValue)
    {
        return true;
    }
}
