/*
 * Declares a window type with no behavior beyond its base.
 */
using UnityEngine;

public class RsUIWindowTimelineHashTag : RsUIWindow 
{
}
