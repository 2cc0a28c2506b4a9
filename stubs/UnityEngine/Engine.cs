// Stand-in for the Unity engine's player loop, time, input, log and scene loading. The host (the example or
// a test) builds scenes through SceneManager.builders, sets Input and calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject, float)> destroys = new List<(GameObject, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void Step(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours)
            {
                Call(b, "Update");
            }
            foreach (var r in routines.Where(r => !r.owner.gameObject.activeInHierarchy || Time.time >= r.until - 0.0001f).ToList())
            {
                routines.Remove(r);
                if (r.owner.gameObject.activeInHierarchy)
                {
                    Resume(r.owner, r.routine);
                }
            }
            Physics2D.Step(Time.deltaTime);
            foreach (var d in destroys.Where(d => d.Item2 <= Time.time + 0.0001f).ToList())
            {
                destroys.Remove(d);
                d.Item1.Remove();
            }
            Input.pressed.Clear();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, message, argument);
            }
        }

        /// <summary>
        /// Only activeInHierarchy is checked, so a MonoBehaviour whose enabled is false still gets
        /// Update and the other messages here, unlike Unity, which skips Update on disabled
        /// behaviours.
        /// </summary>
        static void Call(MonoBehaviour b, string message, object argument = null)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && b.gameObject.activeInHierarchy)
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
        }

        internal static void Unload()
        {
            foreach (var o in objects.ToList())
            {
                o.Remove();
            }
            destroys.Clear();
            routines.Clear();
            Physics2D.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        internal static float time;
    }

    public enum KeyCode
    {
        None, Space, E, F, Q, LeftShift, Escape
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static float horizontal;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    public static class Application
    {
        public static bool quit;

        /// <summary>
        /// This only sets quit for the host to read; Unity closes the running player.
        /// </summary>
        public static void Quit() => quit = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string loaded;

        /// <summary>
        /// Here the scene is swapped within the call, and an unknown name throws
        /// KeyNotFoundException; Unity finishes loading in the next frame and logs an error for a
        /// scene it cannot load.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Unload();
            loaded = sceneName;
            builders[sceneName]();
        }
    }
}
