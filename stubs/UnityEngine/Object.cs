// Stand-in for the engine's object model (UnityEngine.Object and GameObject): engine null for
// destroyed objects, components, activation, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = string.Empty;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object && this == (Object)other; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject gameObject = original as GameObject;
            if (gameObject == null)
            {
                // For a component, this stub makes a lone instance of its type with copied fields
                // and no game object. Unity clones the component's whole game object and returns
                // the copy's component.
                T copy = (T)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                Serialized.CopyFields(original, copy, new Dictionary<Object, Object>());
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(gameObject, null, map);
            clone.name = gameObject.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
                Serialized.CopyFields(pair.Key, pair.Value, map);
            clone.transform.position = gameObject.transform.position;
            clone.transform.rotation = gameObject.transform.rotation;
            Player.Wake(clone);
            return clone as T;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(original.name);
            clone.layer = original.layer;
            clone.active = original.active;
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.SetParent(parent, false);
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, clone.transform, map);
            return clone;
        }

        public static void Destroy(Object obj)
        {
            Player.destroyQueue.Add(obj);
        }

        /// <summary>
        /// This stub sends no OnDisable or OnDestroy message. Unity calls both when it destroys a
        /// behaviour or its object.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                obj.destroyed = true;
                // This stub also removes a Transform, which every object keeps at index 0. Unity
                // refuses to destroy a Transform component.
                Component component = obj as Component;
                if (component != null)
                    component.gameObject.components.Remove(component);
                return;
            }
            gameObject.transform.SetParent(null, true);
            foreach (GameObject item in gameObject.Tree())
            {
                item.destroyed = true;
                foreach (Component component in item.components)
                    component.destroyed = true;
                Player.objects.Remove(item);
            }
        }

        /// <summary>
        /// This stub marks any object, including child objects. Unity applies this only to root
        /// objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Player.objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool persistent;
        internal bool isAsset;

        public int layer;
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // This stub gives every object a RectTransform. Unity adds a plain Transform unless a
            // UI component requires a RectTransform.
            components.Add(new RectTransform { gameObject = this });
            isAsset = Player.buildingPrefab;
            if (!isAsset)
                Player.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (value)
                Player.Wake(this);
            else
                foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
                    behaviour.Disable();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (typeof(Component).IsAssignableFrom(require.type) && GetComponent(require.type) == null)
                    AddComponent(require.type);

            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Serialized.FillEmptyLists(component);
            components.Add(component);
            if (component is MonoBehaviour)
                Player.Wake(this);
            return component;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() != null)
                    return t.GetComponent<T>();
            return default(T);
        }

        /// <summary>This object and every object under it, parents first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));
        }

        public static GameObject Find(string name)
        {
            // This stub matches the whole name only. Unity also accepts a path such as
            // "Parent/Child".
            return Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>Calls the method of that name on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // When no behaviour has the method, this stub does nothing. Unity's default
                // SendMessage logs an error that the message has no receiver.
                if (method != null)
                    method.Invoke(behaviour, new[] { value });
            }
        }
    }
}
