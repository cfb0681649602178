// Stand-in for the Unity engine: legacy animation. Nothing moves, but a playing clip's time advances with the frames
// (scaled time) and its events call their method on the object, as the engine's clips do.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }

        // A state is made for a name the first time it is asked for, as the clips of a blank placeholder are unknown.
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState(name);
                    states[name] = state;
                }
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            this[newName].clip = clip;
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            state.enabled = true;
            state.time = 0f;
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states.Values)
            {
                state.enabled = false;
            }
            isPlaying = false;
        }

        // Each frame, after the scripts' Update: the playing states of the enabled animations advance.
        internal static void StepAll(float deltaTime)
        {
            foreach (Animation animation in EngineLoop.FindObjects(typeof(Animation), false).Cast<Animation>().Where(a => a.enabled).ToArray())
            {
                foreach (AnimationState state in animation.states.Values.Where(s => s.enabled && s.clip != null).ToArray())
                    animation.Advance(state, deltaTime);
                animation.isPlaying = animation.states.Values.Any(s => s.enabled);
            }
        }

        // Fires the events from the state's time up to its new time (a clip that does not loop up to its end, where
        // it stops; a looping one goes round).
        void Advance(AnimationState state, float deltaTime)
        {
            float from = state.time, to = from + deltaTime, length = state.clip.length;
            bool loops = state.wrapMode == WrapMode.Loop && length > 0f;
            bool ends = !loops && to >= length;
            foreach (AnimationEvent animationEvent in state.clip.events.OrderBy(e => e.time).ToArray())
                if (animationEvent.time >= from && (animationEvent.time < to || ends && animationEvent.time <= length)
                    || loops && to > length && animationEvent.time < to - length)
                    gameObject.SendMessage(animationEvent.functionName);
            if (ends)
            {
                state.enabled = false;
                state.time = 0f;
            }
            else
                state.time = loops ? to % length : to;
        }
    }

    public class AnimationState
    {
        public AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float normalizedSpeed { get; set; } = 1f;
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }

        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];

        public void AddEvent(AnimationEvent evt)
        {
            events = events.Append(evt).ToArray();
        }
    }

    // A method that a clip calls by name on its object when its time comes.
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public enum AnimationBlendMode
    {
        Blend,
        Additive
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }
}
