// Stand-in for Unity's Animator (no Unity on this machine): there are no controller assets, so the
// animator keeps its current state and its parameters itself and follows the transitions that the
// host or a test declares (defaultState, AddTransition, AddBehaviour). Entering and leaving a state
// calls the StateMachineBehaviours with the state's "Base Layer.<name>" hash. One layer; every state
// lasts one second (normalizedTime is seconds in the state times speed).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private const string LayerName = "Base Layer.";

        /// <summary>The state entered when the animator starts, or is enabled again (asset data).</summary>
        public string defaultState;

        private List<AnimatorTransition> _transitions = new List<AnimatorTransition>();
        private List<StateMachineBehaviour> _behaviours = new List<StateMachineBehaviour>();
        private int _behavioursOwner;

        private string _state;
        private float _time;
        private bool _busy;
        private Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private Dictionary<int, int> _ints = new Dictionary<int, int>();
        private Dictionary<int, float> _floats = new Dictionary<int, float>();
        private HashSet<int> _triggers = new HashSet<int>();
        private readonly HashSet<string> _played = new HashSet<string>();

        public float speed { get; set; } = 1f;

        /// <summary>Any stable hash; the same for the same string everywhere.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "")
                {
                    h = (h ^ c) * 16777619;
                }
                return (int)h;
            }
        }

        // ---- Controller data, declared by the host or a test ----

        /// <summary>from goes to to when the trigger is set; from null is "any state".</summary>
        public void AddTransition(string from, string to, string trigger)
        {
            AddTransition(from, to, new AnimatorCondition(AnimatorConditionMode.If, trigger));
        }

        /// <summary>from goes to to when all conditions hold (a trigger they name is used up).</summary>
        public void AddTransition(string from, string to, params AnimatorCondition[] conditions)
        {
            _transitions.Add(new AnimatorTransition(Strip(from), Strip(to), -1f, conditions));
        }

        /// <summary>from goes to to once it has played afterSeconds (scaled by speed) and the conditions hold.</summary>
        public void AddTransition(string from, string to, float afterSeconds, params AnimatorCondition[] conditions)
        {
            _transitions.Add(new AnimatorTransition(Strip(from), Strip(to), afterSeconds, conditions));
        }

        /// <summary>A behaviour on the layer's state machine: it hears every state's enter and exit.</summary>
        public void AddBehaviour(StateMachineBehaviour behaviour)
        {
            OwnBehaviours();
            _behaviours.Add(behaviour);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            OwnBehaviours();
            return _behaviours.OfType<T>().ToArray();
        }

        // ---- Parameters ----

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public void SetTrigger(int id)
        {
            if (Accepts()) _triggers.Add(id);
            Evaluate();
        }

        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

        public void ResetTrigger(int id)
        {
            _triggers.Remove(id);
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public void SetBool(int id, bool value)
        {
            if (Accepts()) _bools[id] = value;
            Evaluate();
        }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            return _bools.TryGetValue(id, out bool v) && v;
        }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }

        public void SetInteger(int id, int value)
        {
            if (Accepts()) _ints[id] = value;
            Evaluate();
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

        public void SetFloat(int id, float value)
        {
            if (Accepts()) _floats[id] = value;
            Evaluate();
        }

        public float GetFloat(int id)
        {
            return _floats.TryGetValue(id, out float v) ? v : 0f;
        }

        // ---- States ----

        /// <summary>Without a time the current state keeps playing; another state starts from its beginning.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            GoTo(Strip(stateName), normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            GoTo(FindState(stateNameHash), normalizedTime);
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            GoTo(Strip(stateName), fixedTime);
        }

        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            GoTo(FindState(stateNameHash), fixedTime);
        }

        /// <summary>Blending is not modelled: the state is entered at once.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            GoTo(Strip(stateName), normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            GoTo(FindState(stateHashName), normalizedTimeOffset);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            GoTo(Strip(stateName), fixedTimeOffset);
        }

        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            GoTo(FindState(stateHashName), fixedTimeOffset);
        }

        /// <summary>The current state; an empty one (hashes 0) before any state was entered.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return _state == null ? new AnimatorStateInfo() : Info(_state);
        }

        // ---- Engine messages ----

        /// <summary>As the engine does, enabling starts afresh: no state yet, parameters at their defaults.</summary>
        private void OnEnable()
        {
            OwnBehaviours();
            _state = null;
            _time = 0f;
            _bools = new Dictionary<int, bool>();
            _ints = new Dictionary<int, int>();
            _floats = new Dictionary<int, float>();
            _triggers = new HashSet<int>();
        }

        private void Update()
        {
            if (_state != null) _time += Time.deltaTime * speed;
            Evaluate();
        }

        // ---- Inner workings ----

        private bool Accepts()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Animator is not playing an AnimatorController (" + name + ")");
            return false;
        }

        /// <summary>Enters the default state if none yet, else takes at most one transition whose conditions hold.</summary>
        private void Evaluate()
        {
            if (_busy || !isActiveAndEnabled) return;
            if (_state == null && !string.IsNullOrEmpty(defaultState))
            {
                Enter(Strip(defaultState), 0f);
                return;
            }
            AnimatorTransition taken = _transitions.FirstOrDefault(t => t.From == null && t.To != _state && Holds(t))
                ?? _transitions.FirstOrDefault(t => _state != null && t.From == _state && Holds(t));
            if (taken == null) return;
            foreach (AnimatorCondition c in taken.Conditions)
            {
                if (c.mode == AnimatorConditionMode.If) _triggers.Remove(StringToHash(c.parameter));
            }
            Enter(taken.To, 0f);
        }

        private bool Holds(AnimatorTransition t)
        {
            if (t.ExitTime >= 0f && _time < t.ExitTime) return false;
            foreach (AnimatorCondition c in t.Conditions)
            {
                int id = StringToHash(c.parameter);
                float value = _ints.TryGetValue(id, out int i) ? i : GetFloat(id);
                bool ok;
                switch (c.mode)
                {
                    case AnimatorConditionMode.If: ok = _triggers.Contains(id) || GetBool(id); break;
                    case AnimatorConditionMode.IfNot: ok = !GetBool(id); break;
                    default: ok = value == c.threshold; break;
                }
                if (!ok) return false;
            }
            return true;
        }

        private void GoTo(string state, float time)
        {
            if (state == null || !Accepts()) return;
            bool keep = float.IsNegativeInfinity(time);
            if (state == _state)
            {
                if (!keep) _time = time;
                return;
            }
            Enter(state, keep ? 0f : time);
        }

        private void Enter(string state, float time)
        {
            _busy = true;
            try
            {
                StateMachineBehaviour[] behaviours = _behaviours.ToArray();
                if (_state != null)
                {
                    AnimatorStateInfo left = Info(_state);
                    foreach (StateMachineBehaviour b in behaviours) b.OnStateExit(this, left, 0);
                }
                _state = state;
                _time = time;
                _played.Add(state);
                AnimatorStateInfo entered = Info(state);
                foreach (StateMachineBehaviour b in behaviours) b.OnStateEnter(this, entered, 0);
            }
            finally
            {
                _busy = false;
            }
        }

        private AnimatorStateInfo Info(string state)
        {
            int dot = state.LastIndexOf('.');
            return new AnimatorStateInfo(StringToHash(LayerName + state), StringToHash(state.Substring(dot + 1)), _time);
        }

        /// <summary>The known state (declared or played) whose full path or short name has this hash.</summary>
        private string FindState(int hash)
        {
            IEnumerable<string> known = _transitions.SelectMany(t => new[] { t.From, t.To })
                .Concat(_played).Concat(new[] { Strip(defaultState) });
            foreach (string s in known)
            {
                if (s != null && (StringToHash(LayerName + s) == hash || StringToHash(s.Substring(s.LastIndexOf('.') + 1)) == hash)) return s;
            }
            Debug.LogWarning("Animator.GotoState: State could not be found (" + name + ")");
            return null;
        }

        private static string Strip(string state)
        {
            return state != null && state.StartsWith(LayerName) ? state.Substring(LayerName.Length) : state;
        }

        /// <summary>An Instantiate'd animator copies the list; it gets its own copies of the behaviours, as the engine makes them per animator.</summary>
        private void OwnBehaviours()
        {
            if (_behavioursOwner == GetInstanceID()) return;
            _behaviours = _behaviours.Select(b => b.Copy()).ToList();
            _behavioursOwner = GetInstanceID();
        }
    }

    /// <summary>Stand-in for the controller's transition (asset data): source, destination, exit time, conditions.</summary>
    public sealed class AnimatorTransition
    {
        internal readonly string From;
        internal readonly string To;
        internal readonly float ExitTime;
        internal readonly AnimatorCondition[] Conditions;

        internal AnimatorTransition(string from, string to, float exitTime, AnimatorCondition[] conditions)
        {
            From = from;
            To = to;
            ExitTime = exitTime;
            Conditions = conditions ?? new AnimatorCondition[0];
        }
    }

    /// <summary>Stand-in for the editor's transition condition: If is a trigger or a true bool, IfNot a false bool; Equals compares an int or float.</summary>
    public struct AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
        public float threshold;

        public AnimatorCondition(AnimatorConditionMode mode, string parameter, float threshold = 0f)
        {
            this.mode = mode;
            this.parameter = parameter;
            this.threshold = threshold;
        }
    }

    public enum AnimatorConditionMode
    {
        If = 1,
        IfNot = 2,
        Equals = 6
    }
}
