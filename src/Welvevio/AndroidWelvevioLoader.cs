using UnityEngine;
using Welvevio;

namespace Welvevio {
    /// <summary>
    /// Supplies the Android implementation to WelvevioBridge when the loader component starts.
    /// </summary>
    public class AndroidWelvevioLoader : WelvevioBridge.CompiledWelvevioLoader {

        protected override IWelvevio wy {
            get { return WelvevioComponentFactory.GetComponent<AndroidWelvevio>(true); }
        }
    }
}
