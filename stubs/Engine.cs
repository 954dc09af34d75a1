// Stand-in for the Unity engine, not Unity itself: objects, components, the hierarchy, scenes and
// the frame loop, only as far as the scripts in src/ and the player need them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent);
        }

        public static void Destroy(Object obj)
        {
            // Unity's Destroy waits until the end of the current frame; here the object and its
            // children go at once.
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            // Unity can also destroy a single component; here anything but a GameObject fails the
            // cast.
            Engine.Destroy((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public bool destroyed;
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Engine.roots.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelf && (parent == null ? Engine.roots.Contains(this) : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            // Unity would also send OnEnable or OnDisable; here only the flag changes.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (typeof(IList).IsAssignableFrom(field.FieldType) && !field.FieldType.IsArray && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Unity throws for a tag that is not defined; here any unknown tag gives null.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = Find(root, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Find(GameObject gameObject, string tag)
        {
            if (!gameObject.activeSelf)
            {
                return null;
            }
            if (gameObject.tag == tag)
            {
                return gameObject;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                GameObject found = Find(child.gameObject, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken;
        internal bool started;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Transform parent;
        public readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Unlike Unity, parent scale and rotation are ignored, and the world position is just
            // the sum of local positions.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Unity's SetParent keeps the world position by default; here the local position is kept
        /// instead.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect
        {
            get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; }
        }
    }

    /// <summary>
    /// Does Unity's part around the scripts: the objects of the loaded scene, the frame loop and
    /// the scene changes that SceneManager asks for.
    /// </summary>
    public static class Engine
    {
        public const float deltaTime = 0.05f;
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Takes a built object out of the scene so that it stays as a prefab that does not run.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
            return gameObject;
        }

        public static void Frame()
        {
            MonoBehaviour[] current = behaviours.ToArray();
            // Unity runs Awake as soon as an active object is created; here it waits for the next
            // frame.
            Send(current, "Awake", b => !b.awoken, b => b.awoken = true);
            Send(current, "Start", b => !b.started, b => b.started = true);
            Send(current, "Update", b => b.started, b => { });
            DG.Tweening.DOTween.Step(deltaTime);
            Input.keysDown.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject root in roots.ToArray())
                {
                    Destroy(root);
                }
                behaviours.Clear();
                SceneManagement.SceneManager.activeScene = scene;
                SceneManagement.SceneManager.scenes[scene]();
            }
        }

        static void Send(MonoBehaviour[] current, string message, Func<MonoBehaviour, bool> due, Action<MonoBehaviour> mark)
        {
            foreach (MonoBehaviour behaviour in current)
            {
                if (due(behaviour) && behaviour.gameObject.activeInHierarchy)
                {
                    mark(behaviour);
                    Type type = behaviour.GetType();
                    if (!messages.TryGetValue((type, message), out MethodInfo method))
                    {
                        method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                        messages[(type, message)] = method;
                    }
                    method?.Invoke(behaviour, null);
                }
            }
        }

        internal static void Destroy(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            roots.Remove(gameObject);
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            behaviours.RemoveAll(b => b.gameObject == gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        // Unity copies only serialized fields; here every field is copied, private
                        // ones included.
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = field.GetValue(source);
                            field.SetValue(pair.Value, value != null && map.ContainsKey(value) ? map[value] : value);
                        }
                    }
                }
            }
            clone.transform.SetParent(parent);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(original.name);
            clone.tag = original.tag;
            clone.activeSelf = original.activeSelf;
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            ((RectTransform)clone.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(component.GetType());
                    clone.Attach(copy);
                    map[component] = copy;
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform);
            }
            return clone;
        }
    }
}
