// Stand-in for the Unity engine's object model: Object (with Unity's null rules), GameObject,
// Component, Behaviour, MonoBehaviour, Transform and RectTransform. Plain C#, only what the game's
// scripts, the example and the tests use; the player loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] readonly int instanceId = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        /// <summary>A destroyed object compares equal to null and is false, as in Unity.</summary>
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;
        /// <summary>
        /// Gives only the name, which stays null on a plain Object until one is set. Unity's
        /// ToString adds the type in brackets, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame, or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            if (target is Component c) target = c.gameObject;
            if (target is GameObject go) go.transform.Root().gameObject.dontDestroy = true;
        }
        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, null, (position, rotation));
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;
        [NonSerialized] internal bool dontDestroy;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        /// <summary>A RectTransform among the types becomes the object's transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)AddComponentRaw(transformType);
            Engine.objects.Add(this);
            foreach (var t in types)
                if (t != transformType) AddComponent(t);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.ActiveChanged(this, was);
        }

        /// <summary>
        /// The tag is compared as a plain string, and no tag has to be defined first. Unity logs an
        /// error when the tag passed in is not defined in the project, and this stub does not.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = AddComponentRaw(type);
            if (!Engine.building && activeInHierarchy) Engine.EnableComponent(c);
            return c;
        }
        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Engine.Track(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (!c.destroyed && c is T t) return t;
            return default;
        }

        /// <summary>Searches this object, then its children, active ones only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            // Only a match on the whole name counts. Unity also reads a name that contains '/' as
            // a path through the hierarchy, and this stub does not.
            foreach (var go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool live;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag => owner.tag;
        public bool CompareTag(string t) => owner.CompareTag(t);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        /// <summary>Hooks for the engine's own components when their object becomes active or not.</summary>
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>Calls the named method, private ones too, after the delay.</summary>
        public void Invoke(string methodName, float time) =>
            Engine.Schedule(time, this, () => Engine.Send(this, methodName));

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal Coroutine waitFor;
        internal int lastFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);

        static float Divide(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));

        public Transform parent { get => parentT; set => SetParent(value); }

        /// <summary>Keeps the world position, rotation and scale; with false, the local values.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, parentT)) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                localScl = newParent is null ? s : Divide(s, newParent.lossyScale);
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal Transform Root() => parentT is null ? this : parentT.Root();

        /// <summary>Walks the children by index, as Unity does, so moving one out skips the next.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < childCount; i++) yield return GetChild(i);
        }
    }

    /// <summary>A UI transform with a centred pivot and anchors.</summary>
    public class RectTransform : Transform
    {
        /// <summary>
        /// The anchored position is kept apart from localPosition, so setting either one leaves the
        /// other, and position, as they were. In Unity, setting anchoredPosition moves the
        /// transform's local position.
        /// </summary>
        Vector3 anchored;
        Vector2 size;

        public Vector2 anchoredPosition { get => anchored; set => anchored = new Vector3(value.x, value.y, anchored.z); }
        public Vector3 anchoredPosition3D { get => anchored; set => anchored = value; }
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 offsetMin
        {
            get => new Vector2(anchored.x - size.x / 2, anchored.y - size.y / 2);
            set => SetOffsets(value, offsetMax);
        }
        public Vector2 offsetMax
        {
            get => new Vector2(anchored.x + size.x / 2, anchored.y + size.y / 2);
            set => SetOffsets(offsetMin, value);
        }
        void SetOffsets(Vector2 min, Vector2 max)
        {
            size = new Vector2(max.x - min.x, max.y - min.y);
            anchoredPosition = new Vector2((min.x + max.x) / 2, (min.y + max.y) / 2);
        }
    }
}
