using Live2D.Cubism.Framework.LookAt;
using UnityEngine;


namespace Live2D.Cubism.Samples.OriginalWorkflow.Demo
{
    /// <summary>
    /// Look at target.
    /// </summary>
    public class CubismLookTarget : MonoBehaviour, ICubismLookTarget
    {
        /// <summary>
        /// Position of the look target.
        /// </summary>
        /// <returns>The position of the look target.</returns>
        public Vector3 GetPosition()
        {
            // While the left button is up, the target is the origin, so the model looks straight
            // ahead.
            if (!Input.GetMouseButton(0))
                return Vector3.zero;

            Vector3 position = Input.mousePosition;

            // Maps viewport 0..1 to -1..1: the screen centre gives (0, 0) and the bottom-left
            // corner gives (-1, -1).
            position = Camera.main.ScreenToViewportPoint(position) * 2.0f - Vector3.one;

            return position;

        }

        /// <summary>
        /// Is the look target active.
        /// </summary>
        /// <returns><see langword="true"/> if the target should be used.</returns>
        public bool IsActive()
        {
            // Always active, so the origin returned with the button up is still used.
            return true; 
        }
    }
}
