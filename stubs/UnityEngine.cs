// A plain stand-in for the Unity engine, which these machines lack: only what the scripts in src/
// call, plus the little that example/ and the tests need to make a scene and run its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class ScriptableObject
    {
    }

    public class MonoBehaviour
    {
        internal bool started;
        readonly List<IEnumerator> routines = new List<IEnumerator>();

        // Runs the routine to its first yield at once; the frames resume it from then on.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add(routine);
        }

        internal void ResumeCoroutines()
        {
            foreach (var routine in routines.ToArray())
            {
                if (routine.Current is WaitForSecondsRealtime wait && wait.keepWaiting)
                    continue;
                if (!routine.MoveNext())
                    routines.Remove(routine);
            }
        }
    }

    public class WaitForSecondsRealtime
    {
        readonly DateTime until;

        public WaitForSecondsRealtime(float seconds)
        {
            until = DateTime.UtcNow.AddSeconds(seconds);
        }

        internal bool keepWaiting => DateTime.UtcNow < until;
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        readonly string name;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        // The newest object of that name, or null.
        public static GameObject Find(string name)
        {
            return all.FindLast(o => o.name == name);
        }

        // Takes the object out of the scene, so it is no longer found or run.
        public static void Destroy(GameObject gameObject)
        {
            all.Remove(gameObject);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T();
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public static class Input
    {
        static string down;

        // The key goes down during the next frame only.
        public static void Press(string name)
        {
            down = name;
        }

        public static bool GetKeyDown(string name)
        {
            return name == down;
        }

        internal static void Release()
        {
            down = null;
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            quitRequested = true;
        }

        // One frame: Start on each component not yet started, then Update on each, then coroutines.
        public static void RunFrame()
        {
            var components = GameObject.all.SelectMany(o => o.components).ToList();
            foreach (var component in components.Where(c => !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (var component in components)
                Call(component, "Update");
            foreach (var component in components)
                component.ResumeCoroutines();
            Input.Release();
        }

        static void Call(MonoBehaviour component, string method)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            component.GetType().GetMethod(method, flags)?.Invoke(component, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
