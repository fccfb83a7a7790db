// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        // As in Unity, a destroyed object compares equal to null and tests false.
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Copies the object with its components and children into the scene, at the position.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // A component passed here fails the cast, and the rotation is ignored. Unity accepts
            // any Object, applies the rotation and names the copy with "(Clone)" appended. Unity
            // also points references inside the copied hierarchy at the copies, while Copy keeps
            // fields as MemberwiseClone left them.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

        /// <summary>
        /// A component here fails the cast, while Unity accepts it and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).persistent = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) { active = value; }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children)
                child.gameObject.SetActiveRecursively(state);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, whereas Unity calls Awake as the component is added.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Calls the method of that name, public or not, on every behaviour of the object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component component in components.Where(c => !(c is Transform)))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// The active objects' components from this object down, in hierarchy order.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(gameObject, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy)
                return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, found);
        }

        internal Component CopyTo(GameObject go)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            copy.Copied();
            return copy;
        }

        internal virtual void Copied() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invoked { owner = this, name = methodName, at = Time.time + time }); }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }

        internal override void Copied() { started = false; }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                    _parent.children.Remove(this);
                _parent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only parent positions add up here, while Unity also applies the parents' rotation
            // and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        /// <summary>
        /// The rectangle is always sizeDelta at origin 0,0 here, whereas Unity derives it from
        /// anchors and pivot.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }
}
