// Stand-in for the Unity engine (not the engine): objects, components, behaviours and transforms with
// the engine's rules for activation, messages, copies and deferred destruction. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectname;
        public virtual string name { get { return objectname; } set { objectname = value; } }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool anull = ReferenceEquals(a, null) || a.destroyed, bnull = ReferenceEquals(b, null) || b.destroyed;
            return anull || bnull ? anull && bnull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Copies the whole hierarchy with its components and field values; references
        /// inside the copied hierarchy point at the copies. The copy is enabled at once.</summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, and any other object throws at the cast,
            // unlike Unity, which also copies a component's whole object and returns the matching
            // component.
            GameObject source = (GameObject)original;
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in copies)
            {
                if (!(pair.Key is Component) || pair.Key is Transform)
                    continue;
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
                {
                    // Every instance field is copied here, private and unserialized ones too,
                    // unlike Unity, which copies only the fields it serializes.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        object mapped;
                        f.SetValue(pair.Value, value != null && copies.TryGetValue(value, out mapped) ? mapped : value);
                    }
                }
            }
            Engine.Enable(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                copies[c] = cc;
            }
            foreach (Transform child in source.transform)
                Copy(child.gameObject, copies).transform.Attach(copy.transform);
            return copy;
        }

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Anything but a GameObject is ignored here, unlike Unity, which also destroys a
            // single component.
            GameObject go = obj as GameObject;
            if (go != null)
                Engine.destroying.Add(go);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool inScene { get { return !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.inScene); } }

        /// <summary>An object that becomes active in its hierarchy gets OnEnable on its behaviours
        /// and on its active children.</summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            // Deactivating sends no OnDisable here, unlike Unity, which sends it to the behaviours
            // that leave the active hierarchy.
            if (!was)
                Engine.Enable(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            // No Awake is sent here, unlike Unity, which calls Awake on a new behaviour of an
            // active object before OnEnable.
            if (activeInHierarchy && inScene)
                Engine.Call(c, "OnEnable");
            return c;
        }

        /// <summary>The first component of that type or a type derived from it, else null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        /// <summary>Calls the named method, private too, on each behaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                Engine.Call(c, methodName);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs to the first yield at once, then on in the frames after.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position and rotation are kept here, and localScale stays as it
                // was, unlike Unity, which also keeps the world scale.
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        internal void Attach(Transform newparent)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newparent;
            if (newparent != null)
                newparent.children.Add(this);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 l = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? l : parentTransform.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(localRotation) * ((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition);
            return new Vector3(l.x / localScale.x, l.y / localScale.y, l.z / localScale.z);
        }

        /// <summary>Turns by the given angles in local space.</summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>Finds a descendant by a path of names such as "a/b/c", inactive ones too.</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }
    }
}
