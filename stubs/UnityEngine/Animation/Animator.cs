// Stand-in for the Unity engine: an animator that keeps its parameters and layer weights; no state machine runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // A controller has at least its base layer; a blank one holds no named layers.
        public int layerCount
        {
            get { return runtimeAnimatorController != null ? 1 : 0; }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        /// <summary>
        /// Stored as a bool that nothing resets, where Unity clears a trigger once a transition
        /// uses it.
        /// </summary>
        public void SetTrigger(string name) { bools[name] = true; }

        public int GetLayerIndex(string layerName)
        {
            // Always -1, as if no layer had the name, where Unity gives the index of the
            // controller's named layer.
            return -1;
        }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // An empty info whose IsName matches no name, as no state is ever entered.
            return new AnimatorStateInfo();
        }

        // The behaviours belong to the controller's states; a blank controller holds one of each kind that is asked for.
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            T behaviour = behaviours.Find(b => b is T) as T;
            if (behaviour == null)
            {
                behaviour = System.Activator.CreateInstance<T>();
                behaviours.Add(behaviour);
            }
            return behaviour;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;

        public AnimatorStateInfo(string name, float normalizedTime)
        {
            this.name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return this.name != null && (this.name == name || this.name.EndsWith("." + name));
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
