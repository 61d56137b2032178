// Stand-in for Unity's StateMachineBehaviour and AnimatorStateInfo (no Unity on this machine): a
// plain class the Animator stand-in calls when a state is entered and left, and the state it reports.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        /// <summary>The copy a cloned animator gets.</summary>
        internal StateMachineBehaviour Copy()
        {
            return (StateMachineBehaviour)MemberwiseClone();
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int _fullPathHash;
        private readonly int _shortNameHash;
        private readonly float _normalizedTime;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime)
        {
            _fullPathHash = fullPathHash;
            _shortNameHash = shortNameHash;
            _normalizedTime = normalizedTime;
        }

        /// <summary>Animator.StringToHash("Base Layer." + the state's name).</summary>
        public int fullPathHash
        {
            get { return _fullPathHash; }
        }

        public int shortNameHash
        {
            get { return _shortNameHash; }
        }

        /// <summary>Seconds in the state times speed (every state lasts one second).</summary>
        public float normalizedTime
        {
            get { return _normalizedTime; }
        }

        /// <summary>True for the state's name, or its "Base Layer." path.</summary>
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return _fullPathHash != 0 && (hash == _fullPathHash || hash == _shortNameHash);
        }
    }
}
