// Stand-in for Unity's UI (Text, Image, Slider, Button), UnityEvent with persistent calls, the
// editor's UnityEventTools that the host wires buttons with, and the namespaces UnityEngine.Assertions
// and UnityEngine.Networking, which the scripts name but don't use.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call that the inspector keeps: a method by name on a target, with an optional bool.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public bool boolArgument;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        internal List<PersistentCall> PersistentCalls => m_PersistentCalls;

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target)
                {
                    var args = call.hasArgument ? new object[] { call.boolArgument } : new object[0];
                    call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public, null,
                        call.hasArgument ? new[] { typeof(bool) } : Type.EmptyTypes, null).Invoke(call.target, args);
                }
            }
            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) =>
            unityEvent.PersistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });

        public static void AddBoolPersistentListener(UnityEvent unityEvent, UnityAction<bool> call, bool argument) =>
            unityEvent.PersistentCalls.Add(new PersistentCall
            {
                target = (UnityEngine.Object)call.Target, methodName = call.Method.Name, hasArgument = true, boolArgument = argument
            });
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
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
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    /// <summary>The value stays within minValue and maxValue.</summary>
    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private float m_Value;

        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>
        /// The value is clamped, but no onValueChanged event fires here as it does in Unity's
        /// Slider.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
