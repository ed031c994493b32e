// Stand-in for the engine's runtime (UnityEngine): time, window, resources, attributes, and the
// player loop that the host drives in place of the engine. No rendering; only what src/ and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        /// <summary>For the host: makes a prefab loadable by its name and takes it out of the scene.</summary>
        public static void Register(GameObject prefab)
        {
            prefab.transform.Detach();
            s_prefabs[prefab.name] = prefab;
        }

        public static Object Load(string path) => s_prefabs.TryGetValue(path, out var prefab) ? prefab : null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    /// <summary>The engine's own running, driven by the host.</summary>
    public static class Engine
    {
        /// <summary>Every object in the scene, in scene order, active or not.</summary>
        public static IEnumerable<GameObject> Scene() => Transform.roots.ToArray().SelectMany(t => t.gameObject.Tree());

        /// <summary>Calls the scripts' load methods, then Start on each active behaviour.</summary>
        public static void Load(Assembly scripts)
        {
            var flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var method in scripts.GetTypes().SelectMany(t => t.GetMethods(flags)))
            {
                if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) method.Invoke(null, null);
            }
            foreach (var behaviour in Live()) Run(behaviour, null);
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (var behaviour in Live()) Run(behaviour, "Update");
        }

        public static void Quit()
        {
            foreach (var behaviour in Live()) Call(behaviour, "OnApplicationQuit");
        }

        private static List<Behaviour> Live() =>
            Scene().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).ToList();

        private static void Run(Behaviour behaviour, string method)
        {
            if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy) return;
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (method != null) Call(behaviour, method);
        }

        // An exception from one script is printed and the rest go on, as in the engine.
        private static void Call(Behaviour behaviour, string name)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
