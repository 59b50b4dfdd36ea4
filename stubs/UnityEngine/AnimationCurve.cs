// Stand-in for the Unity engine API: AnimationCurve, Keyframe and WrapMode (linear between keys, clamped, or looped after the last key where the curve's wrap mode says so).
using System;

namespace UnityEngine
{
    public enum WrapMode { Loop = 2, ClampForever = 8 }

    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys
        {
            get => (Keyframe[])m_Keys.Clone();
            set { m_Keys = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => m_Keys.Length;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>
        /// Between two keys this stub always interpolates in a straight line and ignores tangents,
        /// unlike Unity, which uses Hermite interpolation over each key's tangents, so here a curve
        /// of two keys made with the constructor gives the same values as one made with Linear.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            float start = m_Keys[0].time, span = m_Keys[m_Keys.Length - 1].time - start;
            if (span > 0 && time > start + span && postWrapMode == WrapMode.Loop) time = start + Mathf.Repeat(time - start, span);
            if (time <= start) return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Length; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time <= b.time) return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
