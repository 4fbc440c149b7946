/*
 * Empty Android subclass that inherits every billing behaviour unchanged.
 */
using UnityEngine;

public class RsBillingMgr_Android : RsBillingMgr
{
	
}
