// Stand-in for Unity's MonoBehaviour, Coroutine and the yield instructions (no Unity on this
// machine): coroutines resume on the stand-in's frame loop; Invoke calls a method by name later.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private float _resumeTime;
        private Coroutine _waitFor;
        private int _yieldFrame = -1;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        /// <summary>Runs the coroutine until its next yield when what it waits for is over.</summary>
        internal void Step()
        {
            if (Done || _yieldFrame == Time.frameCount) return;
            if (_waitFor != null && !_waitFor.Done) return;
            if (Time.time < _resumeTime) return;
            _waitFor = null;
            _yieldFrame = Time.frameCount;
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    Done = true;
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait) _resumeTime = Time.time + wait.Seconds;
                else if (current is Coroutine other) _waitFor = other;
                return;
            }
            Done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<float, string>> Invokes = new List<KeyValuePair<float, string>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Done = true;
            Coroutines.Remove(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.Routine == routine) StopCoroutine(c);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutines.ToArray()) StopCoroutine(c);
        }

        /// <summary>Calls the named method of this object (private and inherited ones too) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }

        /// <summary>Resumes the coroutines and the invokes that are due (the loop calls this after Update).</summary>
        internal void Tick()
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (_destroyed) return;
                c.Step();
                if (c.Done) Coroutines.Remove(c);
            }
            foreach (KeyValuePair<float, string> due in Invokes.ToArray())
            {
                if (_destroyed || due.Key > Time.time) continue;
                Invokes.Remove(due);
                EngineLoop.Send(this, due.Value);
            }
        }
    }
}
