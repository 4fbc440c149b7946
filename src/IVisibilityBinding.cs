/*
 * Exposes overall, object and component visibility flags plus a call to invalidate the parent.
 */
using UnityEngine;


public interface IVisibilityBinding
{
    bool Visible { get; }
    bool ObjectVisible { get; }
    bool ComponentVisible { get; }

    void InvalidateParent();
}
