/*
 * Tracks device reachability as Wi-Fi, carrier data or disconnected and pushes a matching icon ID
 * to CDLoading. Get creates a persistent GameObject on first use. Awake reads the state once and
 * sets the icon, and Start launches a coroutine that polls until Stop. The networkType setter
 * updates the icon only when the value changes, so steady polling repeats no writes.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameContext;

public class RsNetworkTypeChecker : MonoBehaviour
{
    /// <summary>
    /// Set when Get creates the object and cleared in OnDestroy; while it is true, Get creates
    /// nothing new.
    /// </summary>
    private static bool m_Instancing = false;
    private static RsNetworkTypeChecker m_instance = null;

    public const string IconID_dis = "lost";
    public const string IconID_wifi = "wifi";
    public const string IconID_data = "cellular";

    private eNetworkConnection m_type;
    public eNetworkConnection networkType
    {
        get
        {
            return m_type;
        }
        set
        {
            // Skipping equal values keeps the 0.2-second poll from rewriting the icon every tick.
            if( m_type != value )
            {
                m_type = value;
                UpdateBindingText();
            }
        }
    }

    public static bool IsInstancing { get { return m_Instancing; } }
    public static RsNetworkTypeChecker Get
    {
        get
        {
            if (null == m_instance && false == m_Instancing)
            {
                GameObject go = new GameObject("RsNetworkTypeChecker");
                DontDestroyOnLoad(go);

                m_instance = go.AddComponent<RsNetworkTypeChecker>();
                m_Instancing = true;
            }

            return m_instance;
        }
    }

    void Awake()
    {
        switch( Application.internetReachability ) 
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                m_type = eNetworkConnection.Wifi;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                m_type = eNetworkConnection.Data;
                break;
            // Any other reachability value, including NotReachable, counts as Disconnected.
            default:
                m_type = eNetworkConnection.Disconnected;
                break;
        }

        // Awake writes m_type directly and bypasses the setter, so the icon has to be updated
        // explicitly here.
        UpdateBindingText();
    }
    private void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
            m_Instancing = false;
        }
    }

    /// <summary>
    /// Unity also calls this once after Awake, so polling starts by itself. Each extra call adds
    /// another polling loop, and Stop ends all coroutines on this component.
    /// </summary>
    public void Start()
    {
        StartCoroutine( _networkTypeCheck() );
    }
    public void Stop()
    {
        StopAllCoroutines();
    }

    IEnumerator _networkTypeCheck()
    {
        while(true)
        {
            eNetworkConnection type = eNetworkConnection.Disconnected;
            switch( Application.internetReachability ) 
            {
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    type = eNetworkConnection.Wifi;
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    type = eNetworkConnection.Data;
                    break;
                default:
                    type = eNetworkConnection.Disconnected;
                    break;
            }

            // Goes through the property so that the icon changes only on a transition.
            networkType = type;

            // Polls five times a second.
            yield return new WaitForSeconds(0.2f);
        }
    }
        
    /// <summary>
    /// Data maps to the cellular ID, Wi-Fi to the wifi ID, and everything else to the lost ID.
    /// </summary>
    private void UpdateBindingText()
    {
        if( m_type == eNetworkConnection.Data )
        {
            CDLoading.Get.NetworkConnectionType = IconID_data;
        }
        else if( m_type == eNetworkConnection.Wifi )
        {
            CDLoading.Get.NetworkConnectionType = IconID_wifi;
        }
        else
        {
            CDLoading.Get.NetworkConnectionType = IconID_dis;
        }
    }
}
