// Stand-in for Unity's player loop. Unity itself is the host program and can't run here; this
// static Engine is what a host (example/, the tests) drives: Step runs one frame in Unity's order,
// SceneBuilder builds a scene for SceneManager.LoadScene, SetKey and SetMousePosition feed Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int? pendingScene;
        static bool inEndOfFrame;
        static int frameCount;

        /// <summary>The host's scene builder, called with the index that SceneManager.LoadScene asks for.</summary>
        public static Action<int> SceneBuilder;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        public static void SetMousePosition(Vector3 screenPosition) => Input.mousePosition = screenPosition;

        /// <summary>Runs one frame of the given length: Start, FixedUpdate and physics, Update, coroutines and
        /// Invoke timers, LateUpdate, end of frame, destroys, then a pending scene load.</summary>
        public static void Step(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            // Because the fixed step equals this frame's deltaTime, FixedUpdate runs exactly once
            // per frame here; Unity runs it zero or more times at its own fixed step.
            Time.fixedDeltaTime = Time.deltaTime;
            Time.time += Time.deltaTime;
            Input.down = new HashSet<KeyCode>(Input.held.Except(Input.heldLastFrame));

            for (int pass = 0; pass < 10; pass++)
            {
                List<Behaviour> toStart = Behaviours().Where(b => !b.started && b.enableCalled).ToList();
                if (toStart.Count == 0) break;
                foreach (Behaviour b in toStart)
                {
                    if (!b.started && b.enableCalled && !b.destroyed)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
            }

            if (Time.timeScale > 0)
            {
                CallAll("FixedUpdate");
                // Physics here is only velocity times the step, with no gravity, drag or
                // collisions, unlike Unity's Rigidbody simulation.
                foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                {
                    if (!body.isKinematic)
                    {
                        body.transform.position += body.velocity * Time.fixedDeltaTime;
                    }
                }
            }
            CallAll("Update");
            RunCoroutines();
            foreach (var entry in invokes.ToArray())
            {
                if (Time.time >= entry.time && invokes.Remove(entry) && !entry.target.destroyed)
                {
                    Call(entry.target, entry.method);
                }
            }
            MEC.Timing.Update();
            CallAll("LateUpdate");
            inEndOfFrame = true;
            RunCoroutines();
            inEndOfFrame = false;

            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                int scene = pendingScene.Value;
                pendingScene = null;
                // Every root object is destroyed with no exemption here, whereas Unity keeps
                // objects marked DontDestroyOnLoad across a scene load.
                DestroyAll();
                SceneBuilder?.Invoke(scene);
            }
            Input.heldLastFrame = new HashSet<KeyCode>(Input.held);
        }

        /// <summary>Destroys every object at once and sets time, input and saved prefs back, as a fresh launch.</summary>
        public static void Reset()
        {
            DestroyAll();
            coroutines.Clear();
            invokes.Clear();
            MEC.Timing.Clear();
            pendingScene = null;
            frameCount = 0;
            Time.time = Time.deltaTime = Time.fixedDeltaTime = 0;
            Time.timeScale = 1;
            Input.held.Clear();
            Input.heldLastFrame.Clear();
            Input.down.Clear();
            PlayerPrefs.values = null;
        }

        internal static void LoadScene(int index) => pendingScene = index;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static GameObject[] Objects() => objects.ToArray();

        internal static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToArray())
            {
                all.AddRange(Hierarchy(child.gameObject));
            }
            return all;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go))
            {
                foreach (Component c in g.components.ToArray()) c.Refresh();
            }
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && !b.destroyed) yield return b;
                }
            }
        }

        static void CallAll(string methodName)
        {
            foreach (Behaviour b in Behaviours().ToList())
            {
                if (b.started && b.enableCalled && !b.destroyed)
                {
                    Call(b, methodName);
                }
            }
        }

        /// <summary>The most derived method of that name, at any visibility.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static void Call(Component target, string methodName)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null) return;
            try
            {
                // A Start declared to return IEnumerator only builds its iterator here, so its
                // body never runs; Unity runs such a Start as a coroutine.
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { null });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyAll()
        {
            foreach (GameObject go in Objects())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            pendingDestroy.Clear();
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Hierarchy(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enableCalled)
            {
                c.enableCalled = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.target == mb);
            }
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else
            {
                copy.transform.position = position ?? source.transform.position;
                copy.transform.rotation = rotation ?? source.transform.rotation;
            }
            copy.active = source.activeSelf;
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            copy.active = false;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.active = child.gameObject.activeSelf;
            }
            return copy;
        }

        /// <summary>Copies the public and [SerializeField] fields, pointing references inside the copied
        /// hierarchy at the copies; lists and arrays become new ones.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        f.SetValue(to, MapValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out Object copy)) return copy;
            if (value is Array array)
            {
                Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) newArray.SetValue(MapValue(array.GetValue(i), map), i);
                return newArray;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) newList.Add(MapValue(item, map));
                return newList;
            }
            // Other values are passed by reference, so the copy shares plain class instances and
            // dictionaries with the original; Unity's serializer gives the copy its own
            // [Serializable] class instances and does not carry dictionaries over.
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Component owner) => coroutines.RemoveAll(co => co.owner == (object)owner);

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.atEndOfFrame == inEndOfFrame && frameCount >= co.resumeFrame && Time.time >= co.resumeTime && coroutines.Contains(co))
                {
                    Advance(co);
                }
            }
        }

        static void Advance(Coroutine co)
        {
            bool running;
            try
            {
                running = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                running = false;
            }
            if (!running)
            {
                coroutines.Remove(co);
                return;
            }
            object current = co.routine.Current;
            co.atEndOfFrame = current is WaitForEndOfFrame;
            // Yielding a Coroutine or a nested IEnumerator counts here as a one-frame wait,
            // because only WaitForEndOfFrame and WaitForSeconds are recognised; Unity waits until
            // the yielded coroutine finishes.
            co.resumeFrame = co.atEndOfFrame && !inEndOfFrame ? frameCount : frameCount + 1;
            co.resumeTime = current is WaitForSeconds wait ? Time.time + wait.seconds : float.MinValue;
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float delay) => invokes.Add((target, methodName, Time.time + delay));

        internal static void CancelInvoke(MonoBehaviour target, string methodName) =>
            invokes.RemoveAll(i => i.target == (object)target && (methodName == null || i.method == methodName));
    }
}
