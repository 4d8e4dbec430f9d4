// Stands in for the Unity engine: the UI parts (UnityEngine.UI) and UnityEvent (UnityEngine.Events).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // The inspector's wiring, as a scene or prefab holds it (stand-in member for the host).
        public void AddPersistentCall(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall call in persistentCalls)
                copy.AddPersistentCall(remap(call.target), call.methodName, call.argument);
            return copy;
        }

        protected void InvokePersistent(object eventArgument, bool hasArgument)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null)
                    continue;
                object[] args = call.argument != null ? new[] { call.argument } : new object[0];
                MethodInfo m = FindPublic(call.target.GetType(), call.methodName, args.Length);
                if (m == null && hasArgument)
                {
                    args = new[] { eventArgument };
                    m = FindPublic(call.target.GetType(), call.methodName, 1);
                }
                if (m == null)
                {
                    Debug.LogError("Missing method " + call.methodName + " on " + call.target);
                    continue;
                }
                try
                {
                    m.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        static MethodInfo FindPublic(Type type, string name, int parameters)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
                if (m.Name == name && m.GetParameters().Length == parameters)
                    return m;
            return null;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Only persistent calls are run; unlike Unity's UnityEvent&lt;T0&gt;, this one has no
        /// AddListener for runtime listeners.
        /// </summary>
        public void Invoke(T0 arg0) { InvokePersistent(arg0, true); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>
        /// Nothing in this Button responds to a click, so onClick fires only when something calls
        /// Invoke, unlike Unity, where a pointer click fires it.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;

        // Setting another value fires onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
