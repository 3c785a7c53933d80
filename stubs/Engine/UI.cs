// Stand-in for Unity's UI package and its events: UnityEngine.Events (UnityEvent, UnityAction),
// UnityEngine.EventSystems (UIBehaviour, the drag interfaces) and UnityEngine.UI (Text, Image, Button,
// Toggle, Slider, layout, mesh effects). Nothing is drawn; the components keep their values.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners are plain delegates, removed by delegate equality. An exception in one is
    /// logged and the next one still runs.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> listeners = new List<Delegate>();

        internal void Add(Delegate call)
        {
            listeners.Add(call);
        }

        internal void Remove(Delegate call)
        {
            listeners.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal void Call(Action<Delegate> invoke)
        {
            foreach (Delegate d in listeners.ToArray())
            {
                try
                {
                    invoke(d);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Call(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Call(d => ((UnityAction<T0>)d)(arg0)); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public interface IEventSystemHandler { }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        /// <summary>The sprite's texture size, when it has a texture.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && sprite.texture != null)
            {
                // Unity sizes the image from the sprite's own rect, scaled by its pixels-per-unit
                // settings. A sprite cut from an atlas therefore gets its own size there, where
                // this stub gives it the whole texture's size.
                rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
            }
        }

        internal override void OnBlank()
        {
            sprite = new Sprite(gameObject.name.Replace("(Clone)", ""));
        }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
        }

        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
        public Transition transition { get; set; }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    /// <summary>Turning a toggle on turns the others of its group off.</summary>
    public class Toggle : Selectable
    {
        public enum ToggleTransition
        {
            None,
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleTransition toggleTransition;
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.toggles.Remove(this);
                }
                m_Group = value;
                Register();
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                // Turning a toggle off is never refused here, even when it is the last one on in
                // its group. Unity's Toggle keeps it on when its group has no other toggle on and
                // does not allow switching off.
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>A copy made by Instantiate joins its group when it wakes.</summary>
        protected override void Awake()
        {
            Register();
        }

        void Register()
        {
            if (m_Group != null && !m_Group.toggles.Contains(this))
            {
                m_Group.toggles.Add(this);
                if (m_IsOn)
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t != on && t != null)
                {
                    t.isOn = false;
                }
            }
        }
    }

    /// <summary>The value stays between minValue and maxValue.</summary>
    public class Slider : Selectable
    {
        float m_Value, m_Min, m_Max = 1;

        public float minValue
        {
            get { return m_Min; }
            set { m_Min = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_Max; }
            set { m_Max = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value < m_Min ? m_Min : value > m_Max ? m_Max : value; }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight { get; set; } = -1;
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
        }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Constraint constraint { get; set; }

        internal override void OnBlank()
        {
            // A blank grid takes its constraint from the view data ("GridLayoutGroup.constraint").
            constraint = Blanks.Data(GetType(), "constraint")?.ToObject<Constraint>() ?? constraint;
        }
    }

    public class VerticalLayoutGroup : UIBehaviour { }

    public class ContentSizeFitter : UIBehaviour { }

    public static class LayoutUtility
    {
        /// <summary>Nothing is laid out here: an element's preferred height is its rect's height.</summary>
        public static float GetPreferredHeight(RectTransform rect)
        {
            return rect.rect.height;
        }
    }

    /// <summary>A mesh as a list of vertices and triangle indices.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return vertices.Count; } }
        public int currentIndexCount { get { return indices.Count; } }

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            vertices[i] = vertex;
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            indices.ForEach(i => stream.Add(vertices[i]));
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (UIVertex v in verts)
            {
                indices.Add(vertices.Count);
                vertices.Add(v);
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
