// Stand-in for the Unity 4 engine, which can't run here: the object model that the game calls
// (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform), in Unity 4's shape.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object counts as false.
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            return Host.Clone(source, position, rotation)[original];
        }

        public static void Destroy(Object obj)
        {
            Host.destroying.Add(obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Host.Later(this, methodName, null, Time.time + time);
        }

        public void StartCoroutine(string methodName)
        {
            Host.Resume(this, (System.Collections.IEnumerator)Host.Call(this, methodName, null));
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.Call(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T && !c.destroyed);
        }

        public Component GetComponent(string type)
        {
            return components.Find(c => c.GetType().Name == type && !c.destroyed);
        }

        // Calls the method on every script of this object; an unreceived message is reported as
        // Unity reports it, unless the sender does not require a receiver.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour && Host.Method(component, methodName) != null)
                {
                    received = true;
                    Host.Call(component, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in transform.children)
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public static GameObject Find(string name)
        {
            // Unlike Unity, where Find also accepts a slash path and returns only objects active
            // in the hierarchy, this stub matches the bare name and checks only the object's own
            // active flag.
            return Host.objects.Find(o => o.name == name && o.activeSelf);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array in this stub, unlike Unity, which throws. Only
            // the object's own active flag is checked here.
            return Host.objects.FindAll(o => o.tag == tag && o.activeSelf).ToArray();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        // Like Unity, a new parent keeps the child where it stands in the world.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Transform FindChild(string name)
        {
            // Only direct children are matched by name in this stub, whereas Unity's FindChild
            // also follows a path with slashes.
            return children.Find(c => c.gameObject.name == name);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }
    }
}
