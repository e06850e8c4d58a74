// A plain stand-in for the Unity engine, not Unity: the frame loop, time and scene loading.
// Engine, SceneManager.buildScenes and Input.PressKey are stand-in only: the host drives the game with them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// Every object of the loaded scene, in creation order.
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// A pending scene load, then Start, Update and the coroutines of one frame; keys pressed are released after it.
        public static void RunFrame(float seconds)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            frame++;
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            var now = behaviours.ToList();
            foreach (var b in now)
                if (b.Live && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (var b in now)
                if (b.Live && b.started) b.Send("Update");
            foreach (var c in coroutines.ToList())
                if (c.frame < frame && Time.time + 1e-4f >= c.resumeAt && !c.owner.destroyed) c.Step();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            Input.keys.Clear();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        static IEnumerable<Behaviour> LiveBehaviours(GameObject root) =>
            root.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();

        internal static void Wake(GameObject root)
        {
            foreach (var b in LiveBehaviours(root)) b.Wake();
        }

        /// OnDisable for what goes out of the hierarchy; its coroutines stop.
        internal static void Sleep(GameObject root)
        {
            foreach (var b in LiveBehaviours(root))
            {
                coroutines.RemoveAll(c => c.owner == b);
                if (b.awoken && b.enabled) b.Send("OnDisable");
            }
        }

        internal static void Destroy(GameObject root)
        {
            if (root.destroyed) return;
            Sleep(root);
            root.transform.parent = null;
            foreach (var g in root.Tree())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// Build Settings' scene list: one builder a scene, in build order, filled by the host.
        public static readonly List<Action> buildScenes = new List<Action>();
        static int pending = -1;

        /// Takes effect at the start of the next frame.
        public static void LoadScene(int buildIndex) => pending = buildIndex;

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (var g in Engine.objects.Where(g => g.transform.parent is null).ToList()) Engine.Destroy(g);
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Application.loadedLevel = index;
            Engine.loading = true;
            try { buildScenes[index](); }
            finally { Engine.loading = false; }
            foreach (var b in Engine.behaviours.ToList())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) b.Wake();
        }
    }
}
