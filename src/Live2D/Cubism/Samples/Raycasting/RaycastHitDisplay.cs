using Live2D.Cubism.Core;
using Live2D.Cubism.Framework.Raycasting;
using UnityEngine;
using UnityEngine.UI;

using CubismRaycastHit = Live2D.Cubism.Framework.Raycasting.CubismRaycastHit;

namespace Live2D.Cubism.Samples.Raycasting
{
    /// <summary>
    /// Displays result of <see cref="CubismRaycaster"/> casting.
    /// </summary>
    public sealed class RaycastHitDisplay : MonoBehaviour
    {
        /// <summary>
        /// <see cref="CubismModel"/> to cast ray at.
        /// </summary>
        [SerializeField]
        public CubismModel Model;

        /// <summary>
        /// Where to display results.
        /// </summary>
        [SerializeField]
        public Text ResultsText;

        /// <summary>
        /// Caster used.
        /// </summary>
        private CubismRaycaster Raycaster
        {
            get;
            set;
        }

        /// <summary>
        /// Receives results of Raycasting.
        /// </summary>
        private CubismRaycastHit[] Results
        {
            get;
            set;
        }

        /// <summary>
        /// Performs raycast from mouse position and displays results.
        /// </summary>
        private void DoRaycast()
        {
            // Setup Ray
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Perform raycast
            int hitCount = Raycaster.Raycast(ray, Results);

            // No hit? Show 0 hits.
            if (hitCount == 0)
            {
                // With no hits, only "0" is shown and no names are listed.
                ResultsText.text = "0";
                return;
            }

            // Make hit count info string and then add hit names.
            ResultsText.text = hitCount + "\n";

            // Only the first hitCount slots belong to this cast, so the loop stops there instead
            // of at Results.Length.
            for (int i = 0; i < hitCount; ++i)
            {
                ResultsText.text += Results[i].Drawable.name + "\n";
            }
        }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        private void Start()
        {
            // The CubismRaycaster must be on the model's own GameObject, or Raycaster is null and
            // the first click throws.
            Raycaster = Model.GetComponent<CubismRaycaster>();
            // One buffer of 4 is allocated once and reused on every click.
            Results = new CubismRaycastHit[4];
        }

        /// <summary>
        /// Updates component.
        /// </summary>
        private void Update()
        {
            // Wait for mouse button down...
            if (!Input.GetMouseButtonDown(button: 0))
            {
                return;
            }

            // ... then perform raycast.
            DoRaycast();
        }
    }
}
