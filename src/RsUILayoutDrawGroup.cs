/*
 * Adds nothing to RsUILayoutDrawItem; it is simply a separate component type.
 */
using UnityEngine;

public class RsUILayoutDrawGroup : RsUILayoutDrawItem
{
}
