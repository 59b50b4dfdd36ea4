using Live2D.Cubism.Framework.Tasking;
using UnityEngine;

namespace Live2D.Cubism.Samples.AsyncBenchmark
{
    /// <summary>
    /// Toggle cubism async processing at runtime
    /// </summary>
    public sealed class AsyncToggler : MonoBehaviour
    {

        /// <summary>
        /// Enable or disable async processing at runtime.
        /// </summary>
        public bool EnableAsync = true;

        /// <summary>
        /// Cache enable async state to avoid invoke runtime action each time useless.
        /// </summary>
        private bool LastEnableSync
        {
            // Starts false while EnableAsync defaults to true, so the first Update activates async
            // processing.
            get;
            set;
        }

        /// <summary>
        /// Activate/Deactivate async processing.
        /// </summary>
        private void Update()
        {
            // Early exit
            if (EnableAsync == LastEnableSync)
            {
                // The static handler is switched only when the flag changes, not every frame.
                return;
            }

            if (EnableAsync)
            {
                CubismBuiltinAsyncTaskHandler.Activate();
            }
            else
            {
                CubismBuiltinAsyncTaskHandler.Deactivate();
            }


            LastEnableSync = EnableAsync;
        }


        /// <summary>
        /// Handles destruction of component.
        /// </summary>
        private void OnDestroy()
        {
            // Switches the global async handler off before the component goes away. If it is
            // already off, Update returns early.
            EnableAsync = false;
            Update();
        }
    }
}
