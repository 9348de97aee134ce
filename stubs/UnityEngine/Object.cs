// Stand-in for the Unity engine: Object, GameObject, Component, Transform and RectTransform, with the
// hierarchy, activation and destruction rules the game's scripts rely on. No renderer, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal float destroyAt = -1;
        [NonSerialized] string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public override string ToString() { return name; }
        /// <summary>
        /// Here only the same reference is equal, so a destroyed object is not Equals(null). In
        /// Unity, Equals follows the == rule, so a destroyed object equals null.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // Unity's fake null: a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            // This stub throws for anything but a GameObject or a component. Unity also copies
            // other assets, such as materials and ScriptableObjects.
            if (source == null) throw new ArgumentException("Instantiate: only GameObjects and components can be copied");
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CloneHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParentInternal(parent);
            copy.Reconcile();
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool dontDestroyOnLoad;
        [NonSerialized] internal bool isTemplate;
        [NonSerialized] RectTransform m_Transform;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object here gets a RectTransform, so a RectTransform lookup never fails. Unity
            // gives an object made with new GameObject a plain Transform.
            m_Transform = new RectTransform();
            m_Transform.AttachTo(this);
            components.Add(m_Transform);
            if (inScene) Engine.roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.parent;
                if (p == null) return !isTemplate;
                return p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Reconcile();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.AttachTo(this);
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            c.ReconcileSelf();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)FindInChildren(this, typeof(T));
        }

        static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.activeInHierarchy) return null;
            var c = go.GetComponent(type);
            if (c != null) return c;
            foreach (var child in go.transform.children)
            {
                c = FindInChildren(child.gameObject, type);
                if (c != null) return c;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            // This stub matches the whole name only. Unity also takes a path with slashes through
            // parent and child names, and such a path finds nothing here.
            foreach (var go in Engine.AllSceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (var go in Engine.AllSceneObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        // Runs Awake / OnEnable / OnDisable on this object and its children wherever their state changed.
        internal void Reconcile()
        {
            if (destroyed) return;
            foreach (var c in components.ToArray()) c.ReconcileSelf();
            foreach (var child in m_Transform.children.ToArray()) child.gameObject.Reconcile();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in m_Transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.DestroyNow();
            m_Transform.SetParentInternal(null);
            Engine.roots.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject m_GameObject;

        internal void AttachTo(GameObject go) { m_GameObject = go; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

        // Calls the named method on every script of this object, when the object is active.
        public void SendMessage(string methodName) { SendMessage(methodName, null, Type.EmptyTypes); }

        /// <summary>
        /// A null value throws here when its type is taken, while Unity accepts null.
        /// </summary>
        public void SendMessage(string methodName, object value) { SendMessage(methodName, new[] { value }, new[] { value.GetType() }); }

        void SendMessage(string methodName, object[] args, Type[] types)
        {
            foreach (var c in m_GameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && m_GameObject.activeInHierarchy)
                {
                    var m = Messages.Find(mb.GetType(), methodName, types);
                    // A missing method is skipped without a word. Under its default
                    // RequireReceiver option, Unity logs an error when no script on the object has
                    // the method.
                    if (m != null) Engine.Call(mb, m, args);
                }
            }
        }

        internal virtual void ReconcileSelf() { }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            destroyed = true;
            m_GameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        // No rotation: world position is the parent's position plus the scaled local position.
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set
            {
                if (m_Parent == null) { m_LocalPosition = value; return; }
                Vector3 s = m_Parent.lossyScale, d = value - m_Parent.position;
                m_LocalPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            SetParentInternal(parent);
            if (worldPositionStays)
            {
                position = world;
                Vector3 ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            gameObject.Reconcile();
        }

        internal void SetParentInternal(Transform parent)
        {
            if (m_Parent == parent && (parent != null || Engine.roots.Contains(gameObject))) return;
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        // Anchors do not move the object here: the anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        public Rect rect
        {
            // In this stub, width and height are sizeDelta alone. In Unity they also add the
            // parent's size times the anchor spread, so the two agree only when anchorMin equals
            // anchorMax.
            get { return new Rect(-m_SizeDelta.x * m_Pivot.x, -m_SizeDelta.y * m_Pivot.y, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, live, started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                ReconcileSelf();
            }
        }

        public bool isActiveAndEnabled { get { return live; } }

        internal override void ReconcileSelf()
        {
            if (destroyed || gameObject == null) return;
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Engine.SendMessage(this, "Awake");
                if (destroyed || gameObject.destroyed) return;
                active = gameObject.activeInHierarchy;
            }
            bool shouldLive = active && m_Enabled;
            if (shouldLive && !live)
            {
                live = true;
                Engine.SendMessage(this, "OnEnable");
            }
            else if (!shouldLive && live)
            {
                live = false;
                Engine.SendMessage(this, "OnDisable");
                if (!active && this is MonoBehaviour mb) Engine.StopCoroutines(mb);
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (live)
            {
                live = false;
                Engine.SendMessage(this, "OnDisable");
            }
            if (awoken) Engine.SendMessage(this, "OnDestroy");
            if (this is MonoBehaviour mb)
            {
                Engine.StopCoroutines(mb);
                Engine.CancelInvokes(mb, null);
                Engine.behaviours.Remove(mb);
            }
            base.DestroyNow();
        }
    }

    // Copies a GameObject hierarchy as Unity's Instantiate does: serialized fields are copied, references
    // into the copied hierarchy are pointed at the copies, everything else keeps its field initializer.
    static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CreateCopies(source, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            return copy;
        }

        static GameObject CreateCopies(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.AttachTo(copy);
                copy.components.Add(cc);
                if (cc is MonoBehaviour mb) Engine.behaviours.Add(mb);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (var child in source.transform.children)
            {
                GameObject childCopy = CreateCopies(child.gameObject, map, pairs);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsGenericType && !typeof(Events.UnityEventBase).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneRemapped(map);
            if (depth > 7) return null;
            var copy = Activator.CreateInstance(t, true);
            foreach (var f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
