// The host's part, which the Unity editor, the build settings and the player do for a real game:
// the build's scene list with the code that builds each scene, assets (prefabs) outside every scene,
// assets at Resources paths, shaders, input state, the player loop one frame at a time, and a fresh
// start for tests. Unity itself has none of these calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Host
    {
        // Forgets every object, scene, asset and setting, as a new run of the player would.
        public static void Reset()
        {
            Engine.Reset();
            Physics.Reset();
            Input.Reset();
            Shader.s_Shaders.Clear();
            Steamworks.SteamAPI.Reset();
            UnityEngine.Random.InitState(0);
        }

        // Adds a scene to the build list; build makes its objects, with messages held until it ends.
        public static void RegisterScene(int buildIndex, string name, Action build = null)
        {
            Engine.s_Scenes[buildIndex] = new Engine.SceneEntry { index = buildIndex, name = name, build = build };
        }

        // Loads a scene now, as the player loads the first one: Awake and OnEnable of its active
        // objects, then OnLevelWasLoaded (after the first load); Start comes with the next frame.
        public static void LoadScene(int buildIndex) { Engine.LoadSceneNow(buildIndex); }

        // An object outside every scene (a prefab): no messages, Find does not see it, loads keep it.
        public static GameObject NewAsset(string name, Transform parent = null)
        {
            var go = new GameObject(name, true);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static void PutResource(string path, UnityEngine.Object asset) { Engine.s_Resources[path] = asset; }

        public static Shader AddShader(string name)
        {
            var shader = new Shader { name = name };
            Shader.s_Shaders[name] = shader;
            return shader;
        }

        // One frame of the player loop, dt seconds long before Time.timeScale.
        public static void Frame(float dt = 0.02f) { Engine.Frame(dt); }

        // Frames until the given real seconds have passed or the game asked to quit.
        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames && !Engine.s_QuitRequested; i++) Engine.Frame(dt);
        }

        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

        public static void SetMouseButton(int button, bool down) { Input.SetButton(button, down); }

        public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }

        public static string PersistentDataPath
        {
            get { return Application.s_PersistentDataPath; }
            set { Application.s_PersistentDataPath = value; }
        }

        public static bool QuitRequested { get { return Engine.s_QuitRequested; } }

        // Errors the player would print: exceptions thrown by messages, coroutines and Invoke calls.
        public static IReadOnlyList<string> Errors { get { return Engine.s_Errors; } }

        public static int SteamCallbackRuns { get { return Steamworks.SteamAPI.s_CallbackRuns; } }

        public static IEnumerable<GameObject> SceneObjects { get { return Engine.SceneObjects(); } }

        public static Scene ActiveScene { get { return SceneManager.GetActiveScene(); } }
    }
}
