// Stand-in for the Unity engine API: UnityEvent with its listener list, and SceneManager.LoadSceneAsync over the host's registered scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // The listeners a scene file would hold as persistent calls are added with AddListener.
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (Host.scenes.ContainsKey(sceneName)) return Host.Track(new SceneLoad { scene = sceneName });
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered with the host.");
            return null;
        }

        // Loads over three frames (progress 0.3, 0.6, 0.9), then builds the scene on the fourth and is done.
        sealed class SceneLoad : AsyncOperation
        {
            internal string scene;
            int frames;
            internal override void Step()
            {
                if (++frames <= 3) { progress = Math.Min(0.9f, 0.3f * frames); return; }
                Host.LoadScene(scene);
                base.Step();
            }
        }
    }
}
