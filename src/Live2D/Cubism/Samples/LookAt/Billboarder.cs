using UnityEngine;

namespace Live2D.Cubism.Samples.LookAt
{
    /// <summary>
    /// Turns game object to face the camera.
    /// </summary>
    public class Billboarder : MonoBehaviour
    {

        /// <summary>
        /// Camera to face.
        /// </summary>
        [SerializeField]
        public Camera CameraToFace;


        #region Unity Event Handling

        /// <summary>
        /// Called by Unity. Updates target.
        /// </summary>
        private void Update()
        {
            // Orthographic cameras need special treatment.
            if (CameraToFace.orthographic)
            {
                // Orthographic view rays are parallel, so the object faces against the camera's
                // forward. Aiming at the camera's position would tilt objects away from the screen
                // centre.
                transform.LookAt(transform.position - CameraToFace.transform.forward, CameraToFace.transform.up);

                return;
            }

            // Face target.
            transform.LookAt(CameraToFace.transform.position, CameraToFace.transform.up);
        }

        #endregion
    }
}
