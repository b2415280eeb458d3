// Stand-in for Unity's Animator: it keeps its parameters, and the states that the scene gives it
// (its controller) are entered by their triggers, with their StateMachineBehaviours called. Nothing is animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A state of the controller, as the scene gives it.</summary>
    public class AnimatorState
    {
        public string name, trigger, from;
        public bool goesBack;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        [System.NonSerialized] public readonly SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();
        [System.NonSerialized] public readonly SortedSet<string> triggers = new SortedSet<string>();
        [System.NonSerialized] public AnimatorState current;
        [System.NonSerialized] AnimatorState cameFrom;
        [System.NonSerialized] int enteredFrame;

        /// <summary>
        /// Bools are stored here but no state change reads them, unlike Unity, where transition
        /// conditions on bool parameters can start a transition.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);

        internal void Tick()
        {
            if (current != null && current.goesBack && Engine.frameCount > enteredFrame) Enter(cameFrom);
            var next = states.FirstOrDefault(s => triggers.Contains(s.trigger) && (s.from == null || s.from == current?.name));
            if (next == null) return;
            triggers.Remove(next.trigger);
            Enter(next);
        }

        void Enter(AnimatorState state)
        {
            if (current != null) foreach (var b in current.behaviours) Engine.Guard(() => b.OnStateExit(this, default, 0));
            cameFrom = current;
            current = state;
            enteredFrame = Engine.frameCount;
            // Behaviours get an empty AnimatorStateInfo and layer 0 in this stub, unlike Unity,
            // which passes the entered state's info and its layer index.
            if (state != null) foreach (var b in state.behaviours) Engine.Guard(() => b.OnStateEnter(this, default, 0));
        }
    }
}
