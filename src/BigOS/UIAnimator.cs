// BigOS UI animation: a show/hide fade of one panel, and a hub that drives a group of them.
using System.Collections.Generic;
using UnityEngine;

namespace BigOS
{
    public class UIAnimator : MonoBehaviour
    {
        /// <summary>The last state asked for through SetEnabled, set at once.</summary>
        public bool active;
        /// <summary>Seconds to wait before the enter fade starts.</summary>
        public float enterDelay;
        public float duration = 0.25f;

        bool _driven;
        float _progress;
        float _delayLeft;

        /// <summary>Shows (fades in after enterDelay) or hides (fades out, then deactivates) the object;
        /// a call with the current state does nothing.</summary>
        public void SetEnabled(bool state)
        {
            if (_driven && state == active)
                return;
            if (!_driven)
                _progress = gameObject.activeSelf ? 1f : 0f;
            _driven = true;
            active = state;
            _delayLeft = state ? enterDelay : 0f;
            if (state)
                gameObject.SetActive(true);
            else if (_progress <= 0f)
                gameObject.SetActive(false);
            Apply();
        }

        void Update()
        {
            if (!_driven)
                return;
            if (_delayLeft > 0f)
            {
                _delayLeft -= Time.deltaTime;
                return;
            }
            if (_progress == (active ? 1f : 0f))
                return;
            float step = duration > 0f ? Time.deltaTime / duration : 1f;
            _progress = Mathf.Clamp01(_progress + (active ? step : -step));
            Apply();
            if (!active && _progress <= 0f)
                gameObject.SetActive(false);
        }

        void Apply()
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group)
                group.alpha = _progress;
        }
    }

    public class UIAnimatorHub : MonoBehaviour
    {
        public List<UIAnimator> animators = new List<UIAnimator>();

        /// <summary>Shows or hides the whole nest.</summary>
        public bool Active
        {
            set { SetEnabled(value); }
        }

        public void SetEnabled(bool state)
        {
            foreach (UIAnimator animator in animators)
            {
                if (animator)
                    animator.SetEnabled(state);
            }
        }
    }
}
