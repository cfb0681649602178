// Stand-in for the Unity engine: legacy animation that keeps its states and what was played; nothing moves.
using System.Collections.Generic;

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
            state.normalizedTime = 0f;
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
    }

    public class AnimationState
    {
        public AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }
        public bool enabled { get; set; }
        public float normalizedTime { get; set; }
        public float normalizedSpeed { get; set; } = 1f;
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }

    public class AnimationClip : Object
    {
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
