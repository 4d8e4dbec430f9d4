// Stands in for the Unity engine: MonoBehaviour messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int waitKind; // 0 next frame, 1 scaled seconds, 2 realtime seconds, 3 end of frame
        internal double resumeAt;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Messages are found by name on the class and its base classes, whatever their visibility.
        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        found = m;
                        break;
                    }
            methods[key] = found;
            return found;
        }

        internal object Call(string name, params object[] args)
        {
            MethodInfo m = FindMethod(GetType(), name, args.Length);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Brings Awake, OnEnable and OnDisable in line with the object's state.
        internal void Sync()
        {
            if (destroyed || Host.building || owner.IsAsset)
                return;
            if (owner.activeInHierarchy && !awoken)
            {
                awoken = true;
                Call("Awake");
            }
            bool on = awoken && !destroyed && enabled && owner.activeInHierarchy;
            if (on && !enabledCalled)
            {
                enabledCalled = true;
                Call("OnEnable");
            }
            else if (!on && enabledCalled)
            {
                enabledCalled = false;
                Call("OnDisable");
            }
            if (!owner.activeInHierarchy)
                StopAllCoroutines();
        }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Host.StartCoroutine(this, (IEnumerator)Call(methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.methodName == methodName)
                    c.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.routine == routine)
                    c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
    }
}
