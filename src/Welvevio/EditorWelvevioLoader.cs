using UnityEngine;
using Welvevio;

namespace Welvevio {
    /// <summary>
    /// Supplies the editor implementation to WelvevioBridge when the loader component starts.
    /// </summary>
    public class EditorWelvevioLoader : WelvevioBridge.CompiledWelvevioLoader {
            
        protected override IWelvevio wy {
            get { return WelvevioComponentFactory.GetComponent<EditorWelvevio>(true); }
        }
    }
}
