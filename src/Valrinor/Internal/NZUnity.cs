/*
 * Holds one lazily made NZUnity instance that hands out the scene's NZUnityController, finding an
 * existing one or building a persistent GameObject for it on first use.
 */
using UnityEngine;
using Valrinor.SDK;

namespace Valrinor.Internal
{
    public class NZUnity
    {
        private static string _sdkVersion = "1.0.0";
        private static NZUnity _instance;
        private NZUnityController _controller;
        
        public static string sdkVersion
        {
            get
            {
                return _sdkVersion;
            }
        }
        public static NZUnity instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NZUnity();
                }
                return _instance;
            }
        }

        public NZUnityController controller
        {
            get
            {
                // Each read runs the find-or-create step, so the getter creates a controller if
                // none is held yet.
                CreateValrinorGameObject();
                return _controller;
            }
            set
            {
                // An assignment takes effect only while no controller is held; it never replaces
                // an existing one.
                if (_controller != null)
                {
                    return;
                }
                _controller = value;
            }
        }

        public bool CreateValrinorGameObject()
        {
            if (_controller == null)
            {
                _controller = (NZUnityController)(Object.FindObjectOfType(typeof(NZUnityController)));
                if (_controller == null)
                {
                    _controller = new UnityEngine.GameObject("ValrinorSDK").AddComponent<NZUnityController>();
                    // Keeps the controller's GameObject across scene loads.
                    Object.DontDestroyOnLoad(_controller);
                    Valrinor.Common.NZDebug.Verbose("ValrinorSDK GameObject is created.");
                    return true;
                }
            }

            // False means a controller was already held or was found in the scene; only a newly
            // built one gives true.
            return false;
        }
    }
}
