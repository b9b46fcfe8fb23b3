// Stand-in for the Unity engine's Animator and legacy Animation: named states/clips (StateClip, ClipEvent) played on the simulated clock, firing animation events by method name.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: one Animator state or legacy Animation clip.</summary>
    [Serializable]
    public class StateClip
    {
        public string name;
        /// <summary>Seconds at speed 1.</summary>
        public float length;
        public bool loop;
        /// <summary>State played when this one ends (not looping); none = stays at the end.</summary>
        public string next;
        public ClipEvent[] events;
    }

    /// <summary>Stand-in only: an animation event; at <see cref="time"/> it calls <see cref="function"/> on every
    /// component of the object (private too), with the parameter matching the method's parameter type.</summary>
    [Serializable]
    public class ClipEvent
    {
        public float time;
        public string function;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
    }

    /// <summary>Plays one StateClip at a time for an Animator or an Animation.</summary>
    internal sealed class ClipPlayer
    {
        internal StateClip current;
        internal float time;
        private bool fresh;     // events at the start time have not fired yet
        private int version;    // bumped by each Start, so an event that starts another state ends this step

        internal static StateClip Find(StateClip[] clips, string name)
        {
            if (clips == null || name == null) return null;
            foreach (StateClip c in clips) if (c != null && c.name == name) return c;
            return null;
        }

        internal void Start(StateClip clip, float atTime)
        {
            current = clip;
            time = Math.Max(0f, atTime);
            fresh = true;
            version++;
        }

        /// <summary>Moves the state on by <paramref name="delta"/> seconds of clip time, firing the events passed,
        /// wrapping a looping state, going on to the next state or stopping at the end.</summary>
        internal void Advance(Component owner, StateClip[] clips, float delta)
        {
            delta = Math.Max(0f, delta);
            for (int guard = 0; current != null && guard < 1000; guard++)
            {
                StateClip clip = current;
                int v = version;
                float end = time + delta;
                if (end < clip.length)
                {
                    if (Fire(owner, clip, time, end, fresh, v) && current == clip)
                    {
                        time = end;
                        fresh = false;
                    }
                    return;
                }
                if (!Fire(owner, clip, time, clip.length, fresh, v) || current != clip) return;
                fresh = false;
                delta = end - clip.length;
                if (clip.loop && clip.length > 0f)
                {
                    time = 0f;
                    fresh = true;
                    continue;
                }
                StateClip next = Find(clips, clip.next);
                if (next != null && next != clip)
                {
                    Start(next, 0f);
                    continue;
                }
                time = clip.length;
                return;
            }
        }

        /// <summary>Fires the events with from &lt; time &lt;= upto (from included when fresh). False when an
        /// event started another state (an event that disables the component leaves current null).</summary>
        private bool Fire(Component owner, StateClip clip, float from, float upto, bool includeFrom, int v)
        {
            if (clip.events == null) return true;
            foreach (ClipEvent e in clip.events)
            {
                if (e == null || e.time > upto || e.time < from || (e.time == from && !includeFrom)) continue;
                if (owner.gameObject == null) return false;
                ClipEvent ev = e;
                int n = Messages.Send(owner.gameObject, ev.function, true, ps => Argument(ps, ev));
                if (n == 0) Debug.LogError(string.Format("AnimationEvent '{0}' on animation '{1}' has no receiver! ({2})", ev.function, clip.name, owner.gameObject.name));
                if (version != v) return false;
            }
            return true;
        }

        private static object[] Argument(ParameterInfo[] ps, ClipEvent e)
        {
            if (ps.Length == 0) return new object[0];
            Type t = ps[0].ParameterType;
            if (t == typeof(string)) return new object[] { e.stringParameter };
            if (t == typeof(int)) return new object[] { e.intParameter };
            if (t == typeof(float)) return new object[] { e.floatParameter };
            if (t.IsEnum) return new object[] { Enum.ToObject(t, e.intParameter) };
            return null;
        }
    }

    /// <summary>Plays named states; Play/CrossFade start a state at its beginning; time runs at <see cref="speed"/>.
    /// Disabling resets it; on enable <c>defaultState</c> (when set) starts unless a state was played meanwhile.</summary>
    public class Animator : Behaviour
    {
        public StateClip[] states;
        public string defaultState;

        [NonSerialized] private ClipPlayer player;

        private ClipPlayer Player { get { return player ?? (player = new ClipPlayer()); } }

        public float speed { get; set; } = 1f;

        public void Play(string stateName) { Play(stateName, 0, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            StateClip clip = ClipPlayer.Find(states, stateName);
            if (clip == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName + " (" + name + ")");
                return;
            }
            Player.Start(clip, normalizedTime * clip.length);
        }

        /// <summary>Blends into the state; here it starts the state at once.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, 0, 0f); }

        internal override void EngineOnEnable()
        {
            StateClip first = ClipPlayer.Find(states, defaultState);
            if (first != null && Player.current == null) Player.Start(first, 0f);
        }

        internal override void EngineOnDisable() { Player.current = null; }

        internal override void EngineUpdate(float deltaTime)
        {
            Player.Advance(this, states, deltaTime * speed);
        }
    }

    /// <summary>Legacy animation: plays named clips at speed 1; with playAutomatically the default clip starts when
    /// enabled unless a clip was played meanwhile. Disabling resets it.</summary>
    public class Animation : Behaviour
    {
        public StateClip[] clips;
        public bool playAutomatically = true;
        public string defaultClip;

        [NonSerialized] private ClipPlayer player;

        private ClipPlayer Player { get { return player ?? (player = new ClipPlayer()); } }

        public bool Play(string animation)
        {
            StateClip clip = ClipPlayer.Find(clips, animation);
            if (clip == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found! (" + name + ")");
                return false;
            }
            Player.Start(clip, 0f);
            return true;
        }

        internal override void EngineOnEnable()
        {
            StateClip first = playAutomatically ? ClipPlayer.Find(clips, defaultClip) : null;
            if (first != null && Player.current == null) Player.Start(first, 0f);
        }

        internal override void EngineOnDisable() { Player.current = null; }

        internal override void EngineUpdate(float deltaTime)
        {
            Player.Advance(this, clips, deltaTime);
        }
    }
}
