// Stand-in for Unity's engine (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ResourceRequest): a plain working replacement so the game's code runs; not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        // what it waits for
        internal int afterFrame;          // resume only in a later frame than this
        internal double untilTime = -1;   // scaled time (WaitForSeconds)
        internal int endOfFrame = -1;     // resume at the end of this frame (WaitForEndOfFrame)
        internal AsyncOperation op;
        internal Coroutine inner;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float prog;
        internal Action activate;   // scene loads: runs when activation is allowed
        internal int readyFrame;
        public float progress { get { return prog; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
    }
}
