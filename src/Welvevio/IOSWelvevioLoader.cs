using UnityEngine;
using Welvevio;

namespace Welvevio {
    /// <summary>
    /// Supplies the iOS implementation to WelvevioBridge when the loader component starts.
    /// </summary>
    public class IOSWelvevioLoader : WelvevioBridge.CompiledWelvevioLoader {

        protected override IWelvevio wy {
            get { return WelvevioComponentFactory.GetComponent<IOSWelvevio>(true); }
        }
    }
}
