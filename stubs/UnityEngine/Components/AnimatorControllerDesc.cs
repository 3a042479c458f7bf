// Stand-in for Unity's animator controller assets (absent here): a small description of states, events and transitions that host/ attaches to an Animator; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Simulation
{
    public class AnimatorStateDesc
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public List<AnimationEventDesc> events = new List<AnimationEventDesc>();
        public string next;   // state entered when length elapses (null = stay)
        public bool? colliderEnabled;   // a value the state's clip holds on the object's collider (clips animate properties)
        public bool? childCollidersEnabled;   // and on its children's colliders
    }

    public class AnimationEventDesc
    {
        public float time;
        public string function;
        public object parameter;
    }

    public class AnimatorTransitionDesc
    {
        public string from;   // null = any state
        public string to;
        public string trigger;
        public string boolName;
        public bool boolValue;
        public string intName;
        public int intValue;
    }

    public class AnimatorControllerDesc
    {
        public string defaultState;
        public List<AnimatorStateDesc> states = new List<AnimatorStateDesc>();
        public List<AnimatorTransitionDesc> transitions = new List<AnimatorTransitionDesc>();
    }

    internal static class AnimationEvents
    {
        // Sends, in time order, the events passed between prev and now (prev itself too when
        // inclusive), cycle by cycle for a looping clip. Stops when stillCurrent turns false.
        internal static void Fire(GameObject go, List<AnimationEventDesc> events, float length, bool loop,
                                  float prev, float now, bool inclusive, Func<bool> stillCurrent)
        {
            if (events == null || events.Count == 0 || go == null) return;
            var sorted = new List<AnimationEventDesc>(events);
            sorted.Sort((a, b) => a.time.CompareTo(b.time));
            int first = 0, last = 0;
            if (loop && length > 0f) { first = (int)Math.Floor(prev / length); last = (int)Math.Floor(now / length); }
            for (int k = first; k <= last; k++)
                foreach (var e in sorted)
                {
                    float t = k * length + e.time;
                    if ((t > prev || (inclusive && t >= prev)) && t <= now && (loop || e.time <= length))
                    {
                        go.SendMessage(e.function, e.parameter, SendMessageOptions.DontRequireReceiver);
                        if (!stillCurrent()) return;
                    }
                }
        }
    }
}

namespace UnityEngine
{
    // CRC-32 (as in PNG and zlib), used for Animator.StringToHash and PNG chunks.
    internal static class Crc32Util
    {
        static readonly uint[] table = MakeTable();
        static uint[] MakeTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }
        internal static uint Compute(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) c = table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }
    }
}
