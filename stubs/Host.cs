// Stand-in for the part that the Unity host plays: the scene of live objects and the frame loop
// (Awake when a script is added, Start before its first Update, Update, coroutines and Invoke,
// Destroy at the end of the frame). Prefabs are kept out of the scene and cloned into it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroying = new List<Object>();
        static List<Pending> pending = new List<Pending>();

        class Pending
        {
            public MonoBehaviour owner;
            public string methodName;
            public IEnumerator routine;
            public float time;
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // The scripts first, then the engine's own parts (the agents move after Update).
            foreach (Behaviour behaviour in Behaviours().OrderBy(b => !(b is MonoBehaviour)).ToArray())
            {
                // Only the object's own activeSelf is checked. Unity also skips Update when any
                // parent is inactive.
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeSelf)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start", null);
                    }
                    Call(behaviour, "Update", null);
                }
            }
            foreach (Pending later in pending.ToArray())
            {
                if (later.time <= Time.time)
                {
                    pending.Remove(later);
                    // A coroutine here goes on after its object is deactivated, whereas Unity
                    // stops it then.
                    if (later.owner && later.routine != null)
                    {
                        Resume(later.owner, later.routine);
                    }
                    else if (later.owner)
                    {
                        Call(later.owner, later.methodName, null);
                    }
                }
            }
            foreach (Object obj in destroying.ToArray())
            {
                Remove(obj);
            }
            destroying.Clear();
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<Behaviour>();
        }

        // Destroys every object of the scene and starts the clock anew.
        public static void Clear()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                Remove(obj);
            }
            pending.Clear();
            destroying.Clear();
            Time.time = 0;
        }

        // Takes the object and its children out of the scene, to be cloned by Instantiate.
        public static void Prefab(GameObject obj)
        {
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children)
            {
                Prefab(child.gameObject);
            }
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            objects.Remove(gameObject);
            // No OnDestroy is called on the scripts here, unlike Unity.
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        internal static void Later(MonoBehaviour owner, string methodName, IEnumerator routine, float time)
        {
            pending.Add(new Pending { owner = owner, methodName = methodName, routine = routine, time = time });
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                Later(owner, null, routine, Time.time + (wait == null ? 0 : wait.seconds));
            }
        }

        internal static MethodInfo Method(object target, string methodName)
        {
            return target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static object Call(Component target, string methodName, object value)
        {
            MethodInfo method = Method(target, methodName);
            try
            {
                return method == null ? null : method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (System.Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                return null;
            }
        }

        // Clones the object with its children and scripts; the clone's references to its own
        // parts point at the clone, and its lists are its own. Returns each original part with its copy.
        internal static Dictionary<Object, Object> Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, copies);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Object copy in copies.Values)
            {
                for (System.Type type = copy.GetType(); copy is Component && type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(copy);
                        // Arrays and plain class values stay shared with the original. Unity's
                        // Instantiate gives the clone its own copies of serialized arrays and
                        // serializable class values.
                        if (value is IList && !field.FieldType.IsArray)
                        {
                            field.SetValue(copy, System.Activator.CreateInstance(field.FieldType, value));
                        }
                        else if (value is Object && copies.ContainsKey((Object)value))
                        {
                            field.SetValue(copy, copies[(Object)value]);
                        }
                    }
                }
            }
            foreach (Object copy in copies.Values)
            {
                if (copy is MonoBehaviour)
                {
                    // Awake runs here on every cloned script, even on an inactive object. Unity
                    // waits until the object is active.
                    Call((Component)copy, "Awake", null);
                }
            }
            return copies;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (component != original.transform)
                {
                    copy.components.Add((Component)(copies[component] = component.Copy()));
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }
}
