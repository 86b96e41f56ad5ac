// A plain stand-in for the Unity engine's player loop, with the host's calls into it: a fresh scene,
// prefabs held out of it, one frame at a time, and what was heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<(GameObject source, AudioClip clip)> heard = new List<(GameObject, AudioClip)>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frames;

        public static void Reset()
        {
            objects.Clear();
            heard.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            frames = 0;
            Time.time = 0;
        }

        // Host: holds a prefab and its children out of the scene: no messages, no physics.
        public static GameObject Prefab(GameObject original)
        {
            Leave(original);
            return original;
        }

        static void Leave(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Leave(child.gameObject);
            }
        }

        // One frame: Awake and Start once each, FixedUpdate, the physics step, Update, the coroutines
        // whose wait is over, then the destroyed objects leave, with the sounds they began, and time advances.
        public static void Frame()
        {
            int sounds = heard.Count;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = Send(script, "Awake");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = Send(script, "Start");
            }
            Message("FixedUpdate");
            Step();
            Message("Update");
            foreach (var waiting in routines.ToList())
            {
                GameObject owner = waiting.owner.gameObject;
                if (!objects.Contains(owner) || !owner.activeInHierarchy)
                {
                    routines.Remove(waiting);
                }
                else if (Time.time >= waiting.at - 0.0001f)
                {
                    routines.Remove(waiting);
                    Resume(waiting.owner, waiting.routine);
                }
            }
            // A sound whose object is destroyed in the frame that it began is cut off unheard.
            for (int i = heard.Count - 1; i >= sounds; i--)
            {
                if (doomed.Contains(heard[i].source))
                {
                    heard.RemoveAt(i);
                }
            }
            doomed.ForEach(Leave);
            doomed.Clear();
            Time.time = ++frames * Time.deltaTime;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime;
                routines.Add((owner, routine, Time.time + wait));
            }
        }

        // Moves the bodies, then tells both objects of each pair with a body that has begun to overlap.
        static void Step()
        {
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.transform.position += body.velocity * Time.deltaTime;
                }
            }
            List<Collider> colliders = Active<Collider>().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if ((a.attachedRigidbody != null || b.attachedRigidbody != null) && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            touching = now;
        }

        // The components of type T on the objects that are active in the scene.
        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                Send(script, name);
            }
        }

        internal static void Send(GameObject gameObject, string name, object argument)
        {
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, name, argument);
            }
        }

        // Messages are the scripts' own methods, found by name; only enabled scripts on active objects get them.
        static bool Send(MonoBehaviour script, string name, params object[] arguments)
        {
            if (!script.enabled || !script.gameObject.activeInHierarchy)
            {
                return false;
            }
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return true;
        }
    }
}
