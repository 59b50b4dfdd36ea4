// Stand-in for the Unity engine API: Animation, AnimationClip, Animator (stored parameters), RuntimeAnimatorController and ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        // The clip lasts until its last key; a GameObject "m_IsActive" curve keeps its object active while above 0.
        public float length { get; private set; }
        internal readonly List<(string path, AnimationCurve curve)> activeCurves = new List<(string path, AnimationCurve curve)>();
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (curve != null && curve.length > 0) length = Mathf.Max(length, curve.keys[curve.length - 1].time);
            if (curve != null && type == typeof(GameObject) && propertyName == "m_IsActive") activeCurves.Add((relativePath, curve));
        }
    }

    public sealed class Animation : Behaviour
    {
        string playing;
        float time;
        public AnimationClip clip { get; set; }
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation) { playing = animation; time = 0; Sample(); return true; }
        public void Stop() => playing = null;

        // The playing clip is sampled every frame and stops at its end.
        internal override void EngineUpdate()
        {
            if (playing == null || clip == null || clip.name != playing) return;
            time += Time.deltaTime;
            Sample();
            if (time >= clip.length) playing = null;
        }

        void Sample()
        {
            if (clip == null || clip.name != playing) return;
            foreach (var (path, curve) in clip.activeCurves)
            {
                Transform target = transform.Find(path);
                if (target != null) target.gameObject.SetActive(curve.Evaluate(time) > 0);
            }
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        // Replaced on every write, so a cloned Animator never shares its parameters with the original.
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool isInitialized => runtimeAnimatorController != null && enabled && gameObject.activeInHierarchy;
        public void SetBool(string name, bool value) => bools = new Dictionary<string, bool>(bools) { [name] = value };
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void SetInteger(string name, int value) => ints = new Dictionary<string, int>(ints) { [name] = value };
        public int GetInteger(string name) => ints.TryGetValue(name, out int i) ? i : 0;
        // No state machine consumes triggers here, so a trigger stays set until reset.
        public void SetTrigger(string name) => SetBool(name, true);
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
