// Stand-in for the Unity engine API: coroutine handles and the yield instructions the host's scheduler recognises.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal long frame, endFrame;
        internal double until;
        internal bool done;
        internal Coroutine waiter;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        // Called once per frame by the host until isDone.
        internal virtual void Step() { progress = 1f; isDone = true; }
    }
}

namespace Unity.VisualScripting
{
    // A Visual Scripting unit in Unity; yielded from a coroutine it is an unknown object, so it waits one frame.
    public class WaitForNextFrameUnit { }
}
