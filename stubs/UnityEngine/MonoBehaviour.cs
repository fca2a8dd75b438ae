// Stand-in for the engine's MonoBehaviour: coroutines, Invoke and print, run by the stand-in's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke are handed to PlayerLoop's shared lists and stepped there; stopping
    /// only marks a coroutine done, and the next coroutine pass removes it.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;
        internal Action updateAction;

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : new object[0];
            var routine = (IEnumerator)m.Invoke(this, args);
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in PlayerLoop.coroutines)
                if (c.owner == this && c.name == methodName) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines)
                if (c.owner == this) c.done = true;
        }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time); }

        public void CancelInvoke() { PlayerLoop.invokes.RemoveAll(i => i.owner == this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal float resumeAt;
        internal int lastFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
