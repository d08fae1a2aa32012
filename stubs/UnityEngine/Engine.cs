// Stands in for the Unity engine, which can't run here: the frame loop, 2D contacts, time, input,
// randomness and the log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The scene's objects and the frame loop that calls the scripts' messages as Unity does.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static RenderTexture screen = new RenderTexture();

        public static void NewScene()
        {
            objects.Clear();
            touching.Clear();
            Input.held.Clear();
        }

        /// <summary>
        /// The components of type T on the objects that are active when each is reached.
        /// </summary>
        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>());
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return Active<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeSelf);
        }

        /// <summary>
        /// One frame: Start where it is due, Update, 2D contacts, then the image effects.
        /// </summary>
        public static void Frame(float length)
        {
            Time.deltaTime = length;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in Live())
                b.Send("Update");
            Contacts();
            foreach (MonoBehaviour b in Live())
                b.Send("OnRenderImage", screen, null);
        }

        /// <summary>
        /// Tells both objects of each pair of boxes that began to overlap this frame: a trigger
        /// when either box is one, else a collision.
        /// </summary>
        static void Contacts()
        {
            var boxes = Active<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (!boxes[i].Overlaps(boxes[j]))
                        continue;
                    now.Add((boxes[i], boxes[j]));
                    if (!touching.Contains((boxes[i], boxes[j])))
                        began.Add((boxes[i], boxes[j]));
                }
            touching = now;
            foreach (var (a, b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a.gameObject, "OnTriggerEnter2D", b);
                    Tell(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Tell(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Tell(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        }

        static void Tell(GameObject o, string message, object arg)
        {
            foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
                if (o.activeSelf)
                    b.Send(message, arg);
        }
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        public static float deltaTime;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Input
    {
        /// <summary>
        /// What the pads hold now, by the names the scripts read: 1 for a held button, the axis'
        /// value for the dpad.
        /// </summary>
        public static Dictionary<string, float> held = new Dictionary<string, float>();

        public static bool GetButton(string name) => GetAxis(name) != 0;
        public static float GetAxis(string name) => held.TryGetValue(name, out float v) ? v : 0;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// The upper bound is left out.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
