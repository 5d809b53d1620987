// Stand-in for the Unity engine's scene: Object, GameObject, Component, Transform and MonoBehaviour,
// and EngineLoop, the frame step that the example and the tests run in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Casting to GameObject means destroying a component throws InvalidCastException in
            // this stub, whereas Unity removes just that component; a destroyed object here also
            // still compares unequal to null, unlike Unity's overloaded ==.
            EngineLoop.destroyQueue.Add((GameObject)obj);
        }

        /// <summary>Copies the tree; references to objects inside it point at their copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            T copy = (T)original.Copy(copies);
            foreach (Object item in copies.Values)
            {
                for (Type type = item.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object target = field.GetValue(item) as Object;
                        if (target != null && copies.ContainsKey(target))
                        {
                            field.SetValue(item, copies[target]);
                        }
                    }
                }
            }
            (copy as GameObject)?.Wake();
            return copy;
        }

        internal virtual Object Copy(Dictionary<Object, Object> copies)
        {
            Object copy = (Object)MemberwiseClone();
            copies[this] = copy;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.roots.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Activating runs Awake where it has not run; deactivating stops coroutines below.</summary>
        public void SetActive(bool value)
        {
            if (!value)
            {
                foreach (MonoBehaviour behaviour in Behaviours(false))
                {
                    behaviour.routines.Clear();
                }
            }
            // Activation changes call no OnEnable or OnDisable here, unlike Unity, which sends
            // them to the behaviours concerned.
            activeSelf = value;
            Wake();
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Wake();
            return component;
        }

        /// <summary>Calls the method of that name on each behaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            // A message nobody handles passes silently in this stub, while Unity's SendMessage by
            // default logs an error when no receiver is found.
            foreach (Component component in components.ToArray())
            {
                (component as MonoBehaviour)?.Call(methodName);
            }
        }

        /// <summary>The behaviours of this tree: with activeOnly, those that are active in the hierarchy.</summary>
        internal List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            if (activeOnly && !activeInHierarchy)
            {
                return list;
            }
            foreach (Component component in components)
            {
                if (component is MonoBehaviour)
                {
                    list.Add((MonoBehaviour)component);
                }
            }
            foreach (Transform child in transform.children)
            {
                list.AddRange(child.gameObject.Behaviours(activeOnly));
            }
            return list;
        }

        internal void Wake()
        {
            foreach (MonoBehaviour behaviour in Behaviours(true))
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
            }
        }

        internal override Object Copy(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name);
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.activeSelf = activeSelf;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                if (component != transform)
                {
                    Component clone = (Component)component.Copy(copies);
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            foreach (Transform child in transform.children)
            {
                ((GameObject)child.gameObject.Copy(copies)).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        private Transform mParent;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                {
                    mParent.children.Remove(this);
                }
                EngineLoop.roots.Remove(gameObject);
                // Setting a parent keeps localPosition and localScale unchanged here, whereas
                // Unity's parent setter keeps the world position and adjusts the local values.
                mParent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                else
                {
                    EngineLoop.roots.Add(gameObject);
                }
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken;
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public IEnumerator enumerator;
            public float wait;
        }

        /// <summary>Runs the routine up to its first yield; it goes on each frame after its wait.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine item = new Routine();
            item.enumerator = routine;
            routines.Add(item);
            Resume(item);
        }

        internal void Resume(Routine item)
        {
            if (!item.enumerator.MoveNext())
            {
                routines.Remove(item);
                return;
            }
            WaitForSeconds wait = item.enumerator.Current as WaitForSeconds;
            item.wait = wait == null ? 0 : wait.seconds;
        }

        internal bool Live
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>Calls a message such as Start or Update, public or private, declared here or in a base class.</summary>
        internal void Call(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal override Object Copy(Dictionary<Object, Object> copies)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy(copies);
            copy.awoken = false;
            copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }
    }

    /// <summary>The Unity player's frame: Start, Update, coroutines, then the destroyed objects go.</summary>
    public static class EngineLoop
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                live.AddRange(root.Behaviours(true));
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour.Live && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour.Live)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                foreach (MonoBehaviour.Routine item in behaviour.routines.ToArray())
                {
                    if (behaviour.routines.Contains(item) && (item.wait -= deltaTime) <= 0)
                    {
                        behaviour.Resume(item);
                    }
                }
            }
            DestroyQueued();
        }

        private static void DestroyQueued()
        {
            foreach (GameObject obj in destroyQueue.ToArray())
            {
                obj.transform.parent = null;
                roots.Remove(obj);
                foreach (MonoBehaviour behaviour in obj.Behaviours(false))
                {
                    behaviour.routines.Clear();
                    if (behaviour.awoken)
                    {
                        behaviour.Call("OnDestroy");
                    }
                }
            }
            destroyQueue.Clear();
        }

        /// <summary>Ends the scene as quitting does, so that the next one starts as a new run of the program.</summary>
        public static void Clear()
        {
            destroyQueue.AddRange(roots);
            DestroyQueued();
            Application.isPlaying = true;
            PlayerPrefs.Reload();
        }
    }
}
