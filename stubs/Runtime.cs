// Stand-ins for UnityEngine's runtime services: Time (scaled frame time, fixed step, time scale),
// Resources (the host's assets, else a blank placeholder named after the path, the same object on
// every call), Application (a data folder the host can point elsewhere; Quit is recorded for the
// host), Screen, Input (key and mouse state that the host sets), WaitForSeconds and the inspector
// attributes, which have no effect here.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.s_InFixedStep ? Engine.s_FixedDeltaTime : Engine.s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.s_UnscaledDeltaTime; } }
        public static float time { get { return (float)Engine.s_Time; } }

        public static float fixedDeltaTime
        {
            get { return Engine.s_FixedDeltaTime; }
            set { Engine.s_FixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return Engine.s_TimeScale; }
            set { Engine.s_TimeScale = value < 0f ? 0f : value; }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (Engine.s_Resources.TryGetValue(path, out asset))
            {
                if (asset is T) return (T)asset;
                var go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(Object)go.GetComponent(typeof(T));
            }
            // For a path the host lacks, Unity's Resources.Load returns null, but here a
            // placeholder comes back, so a caller's null check never fires.
            string key = typeof(T).FullName + "|" + path;
            if (!Engine.s_Placeholders.TryGetValue(key, out asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)))
                {
                    var go = new GameObject(name, true);
                    asset = typeof(T) == typeof(GameObject) ? (Object)go : go.AddComponent(typeof(T));
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(typeof(T), true);
                    asset.name = name;
                }
                Engine.s_Placeholders[key] = asset;
            }
            return (T)asset;
        }
    }

    public static class Application
    {
        internal static string s_PersistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "StandIn");

        public static string persistentDataPath { get { return s_PersistentDataPath; } }

        /// <summary>
        /// This is always true here, but in Unity it is false outside play mode in the editor.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static void Quit() { Engine.s_QuitRequested = true; }
    }

    public static class Screen
    {
        internal static int s_Width = 1920, s_Height = 1080;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
    }

    public enum KeyCode { None = 0, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public static class Input
    {
        static readonly System.Collections.Generic.HashSet<KeyCode> s_Keys = new System.Collections.Generic.HashSet<KeyCode>();
        static readonly System.Collections.Generic.HashSet<KeyCode> s_KeysBefore = new System.Collections.Generic.HashSet<KeyCode>();
        static readonly bool[] s_Buttons = new bool[3];
        static readonly bool[] s_ButtonsBefore = new bool[3];
        internal static Vector3 s_MousePosition;

        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetMouseButton(int button) { return s_Buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Buttons[button] && !s_ButtonsBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !s_Buttons[button] && s_ButtonsBefore[button]; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) s_Keys.Add(key);
            else s_Keys.Remove(key);
        }

        internal static void SetButton(int button, bool down) { s_Buttons[button] = down; }

        internal static void EndFrame()
        {
            s_KeysBefore.Clear();
            s_KeysBefore.UnionWith(s_Keys);
            Array.Copy(s_Buttons, s_ButtonsBefore, 3);
        }

        internal static void Reset()
        {
            s_Keys.Clear();
            s_KeysBefore.Clear();
            Array.Clear(s_Buttons, 0, 3);
            Array.Clear(s_ButtonsBefore, 0, 3);
            s_MousePosition = Vector3.zero;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is discarded, so nothing here can add it the way Unity's AddComponent
        /// adds a component's required components.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
