using Live2D.Cubism.Core;
using Live2D.Cubism.Framework.Motion;
using UnityEngine;


namespace Live2D.Cubism.Samples.OriginalWorkflow.Motion
{
    /// <summary>
    /// Previews animation on a model without requiring it to be part of an AnimationController.
    /// While running this script is restarting the target animation as soon as it's playend.
    /// </summary>
    [RequireComponent(typeof(CubismMotionController))]
    public class CubismMotionPreview : MonoBehaviour
    {

        /// <summary>
        /// Animation to preview.
        /// </summary>
        public AnimationClip Animation;

        /// <summary>
        /// Controller of a Cubism model.
        /// </summary>
        private CubismMotionController _motionController;


        #region Unity Event Handling

        /// <summary>
        /// Called by Unity. Gets the required components.
        /// </summary>
        private void Start()
        {
            CubismModel model = this.FindCubismModel();
            _motionController = model.GetComponent<CubismMotionController>();
            // Any animation end replays the preview clip, which makes it loop. This includes clips
            // started by PlayAnimation.
            _motionController.AnimationEndHandler += PlayIdleAnimation;

            // With no clip set, nothing plays at start, but the end handler is already subscribed.
            if (Animation == null)
                return;

            PlayIdleAnimation();
        }

        #endregion

        /// <summary>
        /// index is unused. It only makes the method fit AnimationEndHandler.
        /// </summary>
        private void PlayIdleAnimation(float index = 0f)
        {
            _motionController.PlayAnimation(Animation,0,1, false);
       }

        public  void PlayAnimation(AnimationClip animation)
        {
            // Same layer 0 as the preview clip, but with 3 instead of 1 for priority. When this
            // clip ends, the handler returns to the preview clip.
            _motionController.PlayAnimation(animation,0,3, false);
        }
    }
}
