// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// Transform and MonoBehaviour, with Unity's null for destroyed objects and its messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = string.Empty;

        public virtual string name { get { return objName; } set { objName = value; } }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool anull = (object)a == null || a.destroyed, bnull = (object)b == null || b.destroyed;
            return anull || bnull ? anull && bnull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        // Copies the object's hierarchy with its components and serialized fields; references
        // inside the copied hierarchy point at the copies, as in Unity.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.parent = parent;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.active = false;
            map[source] = copy;
            // Only the scale, rotation angles and size are carried to each copy's transform,
            // whereas Unity's Instantiate copies the whole transform, position included.
            var st = (RectTransform)source.transform; var ct = (RectTransform)copy.transform;
            ct.localScale = st.localScale; ct.localEulerAngles = st.localEulerAngles; ct.sizeDelta = st.sizeDelta;
            map[st] = ct;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType(), false);
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parent = ct;
                cc.active = child.gameObject.active;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly || PlayerLoop.IsSerialized(f))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            return value;
        }

        /// <summary>
        /// Destruction takes effect at once here and no OnDestroy is sent; Unity defers it to the
        /// end of the current frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) PlayerLoop.Activate(go, false);
                go.transform.parent = null;
                GameObject.roots.Remove(go);
                go.MarkDestroyed();
            }
            else if (obj is Component c)
            {
                // A destroyed component is only dropped from its object and gets no OnDisable,
                // unlike in Unity; it also stays in PlayerLoop.behaviours, where Send skips it.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        readonly Transform trans;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            trans = new RectTransform { gameObject = this };
            this.components.Add(trans);
            roots.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return trans; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (trans.parent == null ? !isAsset : trans.parent.gameObject.activeInHierarchy); }
        }

        // Scene objects, roots first and then their children, depth first.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToArray().SelectMany(r => r.Tree());
        }
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in trans.children.ToArray())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            IEnumerable<GameObject> from = name.StartsWith("/") ? roots.ToArray() : SceneObjects();
            foreach (GameObject go in from.Where(g => g.activeInHierarchy && g.name == parts[0]))
            {
                GameObject found = go;
                for (int i = 1; i < parts.Length && found != null; i++)
                    found = found.trans.children.Select(c => c.gameObject).FirstOrDefault(c => c.active && c.name == parts[i]);
                if (found != null) return found;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            // SetActive(false) inside a hierarchy that is being deactivated is refused, as in Unity.
            if (active == value || !value && PlayerLoop.changing.Any(c => c.Tree().Contains(this))) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) PlayerLoop.Activate(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return AddComponent(type, true); }

        internal Component AddComponent(Type type, bool fill)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (fill) PlayerLoop.Fill(c);
            if (c is MonoBehaviour mb)
            {
                PlayerLoop.behaviours.Add(mb);
                if (activeInHierarchy) PlayerLoop.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        /// <summary>
        /// A method name that no script defines is passed over silently here, whereas Unity's
        /// SendMessage with this signature logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                PlayerLoop.Send(mb, methodName, value);
        }

        internal void MarkDestroyed()
        {
            foreach (GameObject g in Tree().ToArray())
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) PlayerLoop.Forget(mb);
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: setting it sends no OnEnable or OnDisable, as Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTrans;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTrans; }
            set
            {
                if (parentTrans != null) parentTrans.children.Remove(this); else GameObject.roots.Remove(go);
                parentTrans = value;
                if (value != null) value.children.Add(this); else if (!go.destroyed) GameObject.roots.Add(go);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { PlayerLoop.routines.RemoveAll(r => r.owner == this); }
        public void Invoke(string methodName, float time) { PlayerLoop.invokes.Add(new PlayerLoop.Call { owner = this, method = methodName, at = PlayerLoop.now + time }); }
        public void CancelInvoke(string methodName) { PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class Coroutine { }
}
