using UnityEngine;
using UnityEngine.UI;

namespace Live2D.Cubism.Samples.AsyncBenchmark
{
    /// <summary>
    /// Display current fps
    /// </summary>
    public sealed class FpsCounter : MonoBehaviour
    {
        /// <summary>
        /// Target text to update fps counter.
        /// </summary>
        [SerializeField]
        public Text FpsUi;

        /// <summary>
        /// Current fps
        /// </summary>
        public float Fps
        {
            get;
            private set;
        }

        /// <summary>
        /// Delta time smoothed.
        /// </summary>
        private float DeltaTime
        {
            get;
            set;
        }

        /// <summary>
        /// Update fps counter value.
        /// </summary>
        private void Update()
        {
            // Exponential smoothing moves 10% toward each new frame time. For example, 0.020 s
            // followed by a 0.030 s frame gives 0.021 s, about 47.6 fps. Starting from 0 makes the
            // first readings high.
            DeltaTime += (Time.deltaTime - DeltaTime) * 0.1f;
            var fps = 1.0f / DeltaTime;
            Fps = fps;
            // "0." rounds to a whole number and drops the decimal point, so 47.6 shows as "(48
            // fps)".
            FpsUi.text = string.Format("({0:0.} fps)", fps);
        }
    }
}
