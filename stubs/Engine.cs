// Stand-in for the Unity 4 engine's services that the game calls: time, physics, navigation,
// resources, logging, saved settings, and the parts with no device here (renderer, particles,
// sound, animation), which only note what they are asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogException(System.Exception exception)
        {
            Log(exception);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            LayerMask mask;
            mask.value = value;
            return mask;
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest collider on the layer mask that the line enters; one that holds the start
        // of the line is not hit.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 line = end - start;
            float length = line.magnitude;
            float nearest = float.MaxValue;
            foreach (GameObject obj in Host.objects)
            {
                // Only sphere colliders are tested here, where Unity's Linecast tests every kind
                // of collider.
                SphereCollider sphere = obj.GetComponent<SphereCollider>();
                if (!sphere || !obj.activeSelf || (layerMask & (1 << obj.layer)) == 0)
                {
                    continue;
                }
                Vector3 toCenter = sphere.transform.position - start;
                float along = Vector3.Dot(toCenter, line.normalized);
                float off = Vector3.Dot(toCenter, toCenter) - along * along;
                float r2 = sphere.radius * sphere.radius;
                if (toCenter.magnitude <= sphere.radius || off > r2)
                {
                    continue;
                }
                float distance = along - (float)System.Math.Sqrt(r2 - off);
                if (distance >= 0 && distance <= length && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }
    }

    // Moves its object straight toward the destination at speed, facing the way it goes.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        private bool stopped = true;

        /// <summary>
        /// This always returns true and heads straight for the target. Unity's agent plans a route
        /// on the navigation mesh and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            stopped = false;
            return true;
        }

        public void Stop()
        {
            stopped = true;
        }

        void Update()
        {
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (stopped || way.magnitude == 0)
            {
                return;
            }
            transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
            way.y = 0;
            transform.rotation = Quaternion.LookRotation(way);
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        private Material instance;

        // As in Unity, each renderer gets a material of its own.
        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = new Material();
                }
                return instance;
            }
        }
    }

    public static class Resources
    {
        // Finds the game's art in the Resources folder shipped beside the game.
        public static Object Load(string path)
        {
            // Only a .png beside the program gives a result, always a Texture, whereas Unity loads
            // any asset kind placed in a Resources folder.
            if (!System.IO.File.Exists(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".png")))
            {
                return null;
            }
            Texture texture = new Texture();
            texture.name = path;
            return texture;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Emits nothing here, whereas Unity's Play starts the system emitting.
        /// </summary>
        public void Play()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class Animation : Behaviour
    {
        public List<string> played = new List<string>();

        public void Play(string animation)
        {
            played.Add(animation);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for this run only, whereas Unity's PlayerPrefs keep them between
        /// runs.
        /// </summary>
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }
    }
}
