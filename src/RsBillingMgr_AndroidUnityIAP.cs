/// <summary>
/// Android billing manager with no members of its own, inheriting RsBillingMgr.
/// </summary>
public class RsBillingMgr_AndroidUnityIAP : RsBillingMgr
{

}
