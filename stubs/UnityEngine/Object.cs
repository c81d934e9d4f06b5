// Stand-in for Unity's scene objects (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): objects live in one scene, hold their components, are found, cloned and
// destroyed as Unity does; MonoBehaviour's Invoke runs the named method on game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _bDestroyed;
        public string name;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a._bDestroyed;
            bool bNull = ReferenceEquals(b, null) || b._bDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectsOfType(typeof(T)).Cast<Object>().FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Scene.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.Components.Where(c => type.IsInstanceOfType(c)));
            }
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(go, null, map);
            clone.transform.position = go.transform.position;
            clone.transform.rotation = go.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                Component src = pair.Key as Component;
                if (src != null && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            foreach (Component c in map.Values.OfType<Component>()) Scene.Awaken(c);
            return original is GameObject ? (Object)clone : map[original];
        }

        static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name here; Unity names an instantiated root after the
            // original plus "(Clone)".
            GameObject clone = new GameObject(go.name);
            clone.tag = go.tag;
            clone._bActiveSelf = go._bActiveSelf;
            map[go] = clone;
            map[go.transform] = clone.transform;
            if (parent != null) clone.transform.SetParent(parent, false);
            clone.transform.localPosition = go.transform.localPosition;
            clone.transform.localRotation = go.transform.localRotation;
            clone.transform.localScale = go.transform.localScale;
            foreach (Component c in go.Components.Where(c => !(c is Transform)))
                map[c] = clone.AddComponentSilently(c.GetType());
            foreach (Transform child in go.transform.Children.ToList())
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        /// <summary>
        /// Copies every declared instance field, private and non-serialized ones included, whereas
        /// Unity's Instantiate copies only the fields it serializes.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Behaviour b = src as Behaviour;
            if (b != null) ((Behaviour)dst).enabled = b.enabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Destruction takes effect at once here: the object compares equal to null and leaves the
        /// scene immediately, whereas Unity delays it until after the current frame's update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._bDestroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.Children.ToList()) Destroy(child.gameObject);
                go.transform.SetParent(null, true);
                foreach (Component c in go.Components) c._bDestroyed = true;
                Scene.Objects.Remove(go);
            }
            else if (obj is Component)
            {
                ((Component)obj).gameObject.Components.Remove((Component)obj);
            }
            obj._bDestroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool _bActiveSelf = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponentSilently(typeof(Transform));
            Scene.Objects.Add(this);
        }

        public bool activeSelf { get { return _bActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return _bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { _bActiveSelf = value; }

        internal Component AddComponentSilently(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // Each component keeps its own copy of the name given at creation; in Unity a
            // component's name is always its GameObject's name.
            c.name = name;
            Components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)AddComponentSilently(typeof(T));
            Scene.Awaken(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentSilently(type);
            Scene.Awaken(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return Components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool _bAwoken;
        internal bool _bStarted;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<KeyValuePair<string, double>> _lstInvoke = new List<KeyValuePair<string, double>>();

        public void Invoke(string methodName, float time)
        {
            _lstInvoke.Add(new KeyValuePair<string, double>(methodName, Scene.Clock + time));
        }

        public void CancelInvoke(string methodName) { _lstInvoke.RemoveAll(p => p.Key == methodName); }

        public void CancelInvoke() { _lstInvoke.Clear(); }
    }
}
