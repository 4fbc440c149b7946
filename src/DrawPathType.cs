/*
 * Path drawing modes; LINE aliases GIZMOS, so both equal zero.
 */
using UnityEngine;

internal enum DrawPathType { GIZMOS, HANDLES, NORMAL, LINE = GIZMOS }
