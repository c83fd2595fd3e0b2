// Stand-in for the Unity engine: the loaded scene and its frames, run for the host. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The loaded scene: its name and its objects.
        public static string sceneName;
        public static readonly List<GameObject> objects = new List<GameObject>();
        // Host: builds the objects of the scene of that name.
        public static Action<string> builder;
        internal static readonly List<Object> destroyed = new List<Object>();
        static string requested;

        // The scene loads at the end of the frame.
        public static void LoadScene(string sceneName) { requested = sceneName; }

        // Host: one frame: Start once for each new script of an active object, then Update for each.
        public static void RunFrame()
        {
            Input.NextFrame();
            StartScripts();
            foreach (MonoBehaviour script in Scripts())
                script.Call("Update");
            EndFrame();
        }

        // Host: destroyed objects leave, and a requested scene takes the place of the loaded one.
        public static void EndFrame()
        {
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (requested == null)
                return;
            objects.Clear();
            sceneName = requested;
            requested = null;
            builder(sceneName);
            StartScripts();
        }

        static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void StartScripts()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
        }
    }
}
