// Stand-in for the game engine (UnityEngine): objects, game objects, components, transforms and
// behaviours. Cloning, destruction and waking follow the engine's rules; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            if (!aLive || !bLive) return !aLive && !bLive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Uses the type name without its namespace, unlike Unity, which writes the full name such
        /// as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Assets are copied shallowly; a game object or component copies its whole hierarchy.</summary>
        public static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject) return Cloner.Clone((GameObject)original);
            if (original is Component) return Cloner.Clone((Component)original);
            return original.CloneAsset();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.name = name + "(Clone)";
            return copy;
        }

        /// <summary>Destruction happens at the end of the frame.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is T) return (T)(object)c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        internal bool keptOnLoad;
        /// <summary>
        /// Accepts any string in this stub, unlike Unity, which raises an error when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAssets;
            var t = new Transform();
            t.go = this;
            components.Add(t);
            Engine.Register(this);
        }

        internal GameObject(string name, bool asset, Transform transform)
        {
            this.name = name;
            isAsset = asset;
            transform.go = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentField)
                    if (!t.go.activeSelfField) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform)
            {
                // A RectTransform takes the place of the Transform, keeping its pose and children.
                ((Transform)c).TakeOver(transform);
                components[0] = c;
                c.go = this;
                return c;
            }
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.go.activeInHierarchy) return;
            foreach (var c in t.go.components) if (c is T) list.Add((T)(object)c);
            foreach (var child in t.children.ToArray()) Collect(child, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            // Walks parents whether or not they are active in this stub, unlike Unity, whose
            // default skips components on inactive game objects.
            for (Transform t = transform; t != null; t = t.parentField)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Calls the named method, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Call((MonoBehaviour)c, methodName, value);
        }

        /// <summary>
        /// An undefined tag just gives null in this stub, unlike Unity, which throws for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only in this stub, unlike Unity, which treats a name
            // containing '/' as a path through the hierarchy.
            foreach (var go in Engine.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        /// <summary>Copies the engine's own state from a prefab component; scripts copy their serialized fields.</summary>
        internal virtual void CopyFrom(Component source, Func<object, object> remap)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Cloner.Serialized(f)) f.SetValue(this, remap(f.GetValue(source)));
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;
        internal bool started;
        internal bool enableDelivered;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (go != null) Engine.Refresh(go);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

        public void CancelInvoke() { Engine.CancelInvokes(this, null); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) throw new MissingMethodException(GetType().Name, methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal void TakeOver(Transform old)
        {
            localPos = old.localPos;
            localRot = old.localRot;
            localScl = old.localScl;
            parentField = old.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parentField = this;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPos : parentField.TransformPoint(localPos); }
            set { localPos = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRot : parentField.rotation * localRot; }
            set { localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScl : Vector3.Scale(parentField.lossyScale, localScl); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
            return parentField == null ? local : parentField.TransformPoint(local);
        }

        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 local = localRot * Vector3.Scale(localScl, v);
            return parentField == null ? local : parentField.TransformVector(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentField == null ? p : parentField.InverseTransformPoint(p);
            return Vector3.Scale(Inverse(localScl), Quaternion.Inverse(localRot) * (q - localPos));
        }

        static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentField)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = newParent == null ? scale : Vector3.Scale(scale, Inverse(newParent.lossyScale));
            }
            Engine.Reparented(go);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null) t = t.parentField;
                return t;
            }
        }

        public Transform Find(string childName)
        {
            // Checks direct children by exact name only in this stub, unlike Unity, which also
            // accepts a '/'-separated path to a deeper child.
            foreach (var c in children) if (c.name == childName) return c;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(float x, float y, float z) { localRot = localRot * Quaternion.Euler(x, y, z); }

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            var t = (Transform)source;
            localPos = t.localPos;
            localRot = t.localRot;
            localScl = t.localScl;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            base.CopyFrom(source, remap);
            sizeDelta = ((RectTransform)source).sizeDelta;
            anchoredPosition = ((RectTransform)source).anchoredPosition;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waitUntil;
        internal int resumeFrame;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped in this stub, unlike Unity, whose attribute keeps it in a
        /// public field; the Space attribute likewise ignores its height.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>Copies a prefab's hierarchy the way the engine instantiates it.</summary>
    static class Cloner
    {
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            if (f.DeclaringType == typeof(Behaviour)) return f.Name == "enabledField";
            if (f.DeclaringType.Assembly == typeof(Cloner).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static Component Clone(Component original)
        {
            var map = new Dictionary<object, object>();
            Clone(original.gameObject, map);
            return (Component)map[original];
        }

        internal static GameObject Clone(GameObject original)
        {
            return Clone(original, new Dictionary<object, object>());
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            bool asset = Engine.buildingAssets;
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(original.transform, null, asset, map, pairs);
            root.name = original.name + "(Clone)";
            Func<object, object> remap = null;
            remap = v => Remap(v, map, remap);
            foreach (var p in pairs) p.Value.CopyFrom(p.Key, remap);
            root.transform.position = original.transform.position;
            root.transform.rotation = original.transform.rotation;
            Engine.Refresh(root);
            return root;
        }

        static GameObject CloneTree(Transform t, Transform parent, bool asset, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var tf = (Transform)Activator.CreateInstance(t.GetType(), true);
            var go = new GameObject(t.go.name, asset, tf);
            go.tag = t.go.tag;
            go.layer = t.go.layer;
            go.activeSelfField = t.go.activeSelfField;
            map[t.go] = go;
            map[t] = tf;
            pairs.Add(new KeyValuePair<Component, Component>(t, tf));
            if (parent != null)
            {
                tf.parentField = parent;
                parent.children.Add(tf);
            }
            foreach (var c in t.go.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in t.children) CloneTree(child, tf, asset, map, pairs);
            foreach (var c in go.components) if (!(c is Transform)) Engine.Registered(c);
            return go;
        }

        static object Remap(object v, Dictionary<object, object> map, Func<object, object> remap)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            var type = v.GetType();
            if (type.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(remap(a.GetValue(i)), i);
                return copy;
            }
            if (v is IList && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) copy.Add(remap(item));
                return copy;
            }
            if (type.IsClass && type.IsSerializable && !(v is string) && !(v is Delegate))
            {
                var copy = Activator.CreateInstance(type, true);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized) f.SetValue(copy, remap(f.GetValue(v)));
                return copy;
            }
            return v;
        }
    }
}
