/*
 * List view item tied by ContextLink to CDItemInfoBuffSlot, with no members of its own.
 */
using UnityEngine;
using ZenteDex.GameContext;

[ContextLink(typeof(CDItemInfoBuffSlot))]
public class RsUIItemBuffSlot : RsUIListViewItem
{
}
