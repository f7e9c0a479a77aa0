// Stand-in for Unity's UI and EventSystems: plain holders of what the screen would show (Text,
// Image, Outline, Toggle, LayoutElement, CanvasScaler) and Button, whose onClick the host calls
// for a tap; EventSystem.current keeps the selected object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                try { call(); }
                catch (System.Exception e) { Engine.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>Sizes the RectTransform to the sprite's texture.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt)
                rt.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class Outline : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class LayoutElement : Behaviour
    {
        public float preferredHeight = -1;
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        internal override void EngineEnable() => current = this;
    }
}
