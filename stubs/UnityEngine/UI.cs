// Unityエンジンのスタンドイン（代役）。UIとイベント。
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;

        /// <summary>
        /// 行数×フォントサイズ
        /// </summary>
        public float preferredHeight
        {
            // Trailing newlines are dropped before counting, so "a\nb\n" at size 14 gives 28.
            // Unity instead measures the text through its text generator, which also wraps lines.
            get { return this.text.TrimEnd('\n').Split('\n').Length * this.fontSize; }
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            this.listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            this.listeners.Clear();
        }

        public void Invoke()
        {
            foreach(var listener in this.listeners.ToArray())
            {
                listener();
            }
        }
    }
}
