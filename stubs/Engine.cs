// The player loop behind the engine stand-in: scene objects in creation order, messages found by
// name, one frame at a time (Start, fixed steps with physics, Update, Invoke calls, coroutines,
// LateUpdate, then deferred Destroy and scene loads). The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public double resumeAt;
            public int resumeFrame;
            public bool done;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        sealed class PendingDestroy
        {
            public Object obj;
            public double due;
        }

        internal sealed class SceneEntry
        {
            public int index;
            public string name;
            public Action build;
        }

        const double Epsilon = 1e-6;

        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Collider> s_Colliders = new List<Collider>();
        internal static List<Rigidbody> s_Rigidbodies = new List<Rigidbody>();
        static List<Routine> s_Routines = new List<Routine>();
        static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_NextOrder;
        internal static bool s_Holding;

        internal static double s_Time;
        internal static int s_Frame;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        static double s_FixedAccumulator;
        internal static bool s_InFixedStep;

        internal static Dictionary<int, SceneEntry> s_Scenes = new Dictionary<int, SceneEntry>();
        internal static SceneEntry s_ActiveScene;
        static int s_PendingScene = -1;
        static bool s_SceneLoadedOnce;

        internal static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        internal static Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        internal static List<string> s_Errors = new List<string>();
        internal static bool s_QuitRequested;

        internal static void Reset()
        {
            s_Objects = new List<GameObject>();
            s_Behaviours = new List<MonoBehaviour>();
            s_Colliders = new List<Collider>();
            s_Rigidbodies = new List<Rigidbody>();
            s_Routines = new List<Routine>();
            s_Invokes = new List<InvokeEntry>();
            s_Destroys = new List<PendingDestroy>();
            s_Holding = false;
            s_Time = 0;
            s_Frame = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_FixedAccumulator = 0;
            s_InFixedStep = false;
            s_Scenes = new Dictionary<int, SceneEntry>();
            s_ActiveScene = null;
            s_PendingScene = -1;
            s_SceneLoadedOnce = false;
            s_Resources = new Dictionary<string, Object>();
            s_Placeholders = new Dictionary<string, Object>();
            s_Errors = new List<string>();
            s_QuitRequested = false;
        }

        // ---- logging ----

        internal static void Log(string message)
        {
            Console.WriteLine(message);
        }

        internal static void LogError(string message)
        {
            s_Errors.Add(message);
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            go.m_Order = ++s_NextOrder;
            s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
        }

        internal static void MakeAsset(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                g.m_IsAsset = true;
                s_Objects.Remove(g);
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t.m_GameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            return list;
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.m_Order = ++s_NextOrder;
                s_Behaviours.Add(mb);
                if (!s_Holding && c.m_GameObject.IsLive) AwakeAndEnable(mb);
            }
            if (c is Collider) s_Colliders.Add((Collider)c);
            if (c is Rigidbody) s_Rigidbodies.Add((Rigidbody)c);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (s_Holding || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.IsLive)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void DisableCall(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (s_Holding) return;
            foreach (GameObject g in Subtree(go))
            {
                if (!g.IsLive) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && g.IsLive) AwakeAndEnable(mb);
                }
            }
        }

        // Called once the object is already inactive, with the objects that were live before.
        internal static void Deactivate(GameObject go)
        {
            var wasLive = new List<GameObject>();
            foreach (GameObject g in Subtree(go))
                if (g.IsLive) wasLive.Add(g);
            go.m_ActiveSelf = false;
            foreach (GameObject g in wasLive)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    DisableCall(mb);
                    StopCoroutines(mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || s_Holding || !mb.m_GameObject.IsLive) return;
            if (mb.enabled) AwakeAndEnable(mb);
            else DisableCall(mb);
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public |
                                                      BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        internal static bool HasMethod(MonoBehaviour mb, string name, int argCount)
        {
            return FindMethod(mb.GetType(), name, argCount) != null;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            object result;
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, mb, name);
                return;
            }
            // A message written as a coroutine (IEnumerator Start) runs as one.
            var routine = result as IEnumerator;
            // Here, every message whose method returns an IEnumerator becomes a coroutine, Awake
            // and Update included. Unity does this only for certain messages, such as Start and
            // the collision and trigger events; an IEnumerator Awake or Update is not run as a
            // coroutine there.
            if (routine != null) StartCoroutine(mb, routine);
        }

        internal static void LogException(Exception e, MonoBehaviour mb, string where)
        {
            LogError(e.GetType().Name + " in " + mb.GetType().Name + "." + where + " on '" +
                     mb.m_GameObject.m_Name + "': " + e.Message + "\n" + e.StackTrace);
        }

        internal static void SendToGameObject(GameObject go, string name, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_Awoken && go.IsLive) Call(mb, name, arg);
            }
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.enabled || !mb.m_GameObject.IsLive) continue;
                Call(mb, name);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.enabled || !mb.m_GameObject.IsLive)
                        continue;
                    mb.m_Started = true;
                    any = true;
                    Call(mb, "Start");
                }
                if (!any) break;
            }
        }

        // ---- coroutines and Invoke ----

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            if (!owner.m_GameObject.IsLive)
            {
                LogError("Coroutine couldn't be started because the game object '" + owner.m_GameObject.m_Name +
                         "' is inactive!");
                return;
            }
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            s_Routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e, r.owner, "coroutine");
                    r.done = true;
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    continue;
                }
                object current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    r.stack.Push(nested);
                    continue;
                }
                var wait = current as WaitForSeconds;
                // Here, only WaitForSeconds and a yielded IEnumerator are understood. Any other
                // yield value, such as WaitForFixedUpdate, WaitForEndOfFrame,
                // WaitForSecondsRealtime or a Coroutine returned by StartCoroutine, resumes on the
                // next frame. Unity instead waits for the fixed step, the end of the frame,
                // unscaled time or that coroutine's end.
                r.resumeAt = wait != null ? s_Time + wait.m_Seconds : 0;
                r.resumeFrame = s_Frame + 1;
                return;
            }
            r.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in s_Routines)
                if (r.owner == (object)owner) r.done = true;
        }

        static void RunRoutines()
        {
            foreach (Routine r in s_Routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.m_Destroyed || !r.owner.m_GameObject.IsLive)
                {
                    r.done = true;
                    continue;
                }
                if (s_Frame < r.resumeFrame || s_Time + Epsilon < r.resumeAt) continue;
                Step(r);
            }
            s_Routines.RemoveAll(r => r.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (FindMethod(owner.GetType(), method, 0) == null)
            {
                LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, due = s_Time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                for (int n = 0; n < 1000; n++)
                {
                    if (entry.owner.m_Destroyed || !s_Invokes.Contains(entry))
                    {
                        s_Invokes.Remove(entry);
                        break;
                    }
                    if (s_Time + Epsilon < entry.due) break;
                    if (entry.repeat > 0f) entry.due += entry.repeat;
                    else s_Invokes.Remove(entry);
                    Call(entry.owner, entry.method);
                    if (entry.repeat <= 0f) break;
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            s_Destroys.Add(new PendingDestroy { obj = obj, due = s_Time + t });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in s_Destroys.ToArray())
            {
                if (s_Time + Epsilon < d.due) continue;
                s_Destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            var component = obj as Component;
            if (go != null)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                {
                    bool live = g.IsLive;
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb == null) continue;
                        if (live) DisableCall(mb);
                        if (mb.m_Awoken) Call(mb, "OnDestroy");
                    }
                }
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components) Forget(c);
                    s_Objects.Remove(g);
                }
                Transform parent = go.m_Transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
            }
            else if (component != null)
            {
                var mb = component as MonoBehaviour;
                if (mb != null)
                {
                    if (component.m_GameObject.IsLive) DisableCall(mb);
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                }
                Forget(component);
                component.m_GameObject.m_Components.Remove(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb);
                CancelInvokes(mb);
            }
        }

        // ---- scenes ----

        internal static void RequestScene(int index)
        {
            if (!s_Scenes.ContainsKey(index))
            {
                LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingScene = index;
        }

        internal static void LoadSceneNow(int index)
        {
            SceneEntry entry;
            if (!s_Scenes.TryGetValue(index, out entry))
                throw new ArgumentException("No scene registered at build index " + index);
            s_PendingScene = -1;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            s_ActiveScene = entry;
            var before = new HashSet<GameObject>(s_Objects);
            s_Holding = true;
            try
            {
                if (entry.build != null) entry.build();
            }
            finally
            {
                s_Holding = false;
            }
            // As after deserialising a scene: Awake and OnEnable for its active objects, in order.
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (before.Contains(go) || !go.IsLive) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && go.IsLive) AwakeAndEnable(mb);
                }
            }
            if (s_SceneLoadedOnce)
            {
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Destroyed || !mb.enabled || !mb.m_GameObject.IsLive) continue;
                    if (HasMethod(mb, "OnLevelWasLoaded", 1)) Call(mb, "OnLevelWasLoaded", index);
                    else Call(mb, "OnLevelWasLoaded");
                }
            }
            s_SceneLoadedOnce = true;
            Sweep();
        }

        // Drops destroyed behaviours, colliders and rigidbodies from the lists the loop walks.
        static void Sweep()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(b => b.m_Destroyed);
            s_Rigidbodies.RemoveAll(b => b.m_Destroyed);
        }

        internal static Scene ActiveScene()
        {
            return s_ActiveScene == null ? new Scene("", -1) : new Scene(s_ActiveScene.name, s_ActiveScene.index);
        }

        // ---- the frame ----

        internal static void Frame(float dt)
        {
            s_Frame++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * s_TimeScale;
            // The step is added to the clock as given. Unity clamps deltaTime to
            // Time.maximumDeltaTime, a third of a second by default, so a long frame here advances
            // time further than it would there.
            s_Time += s_DeltaTime;

            RunStarts();

            if (s_FixedDeltaTime > 0f)
            {
                s_FixedAccumulator += s_DeltaTime;
                // The cap of 200 fixed steps per frame is this stub's own limit. Unity bounds how
                // far the fixed loop catches up through Time.maximumDeltaTime, so after a long
                // frame the two can run a different number of FixedUpdate calls.
                for (int n = 0; n < 200 && s_FixedAccumulator + Epsilon >= s_FixedDeltaTime && s_FixedDeltaTime > 0f; n++)
                {
                    s_FixedAccumulator -= s_FixedDeltaTime;
                    s_InFixedStep = true;
                    try
                    {
                        Broadcast("FixedUpdate");
                        Physics.Step(s_FixedDeltaTime);
                    }
                    finally
                    {
                        s_InFixedStep = false;
                    }
                }
            }

            Broadcast("Update");
            RunInvokes();
            RunRoutines();
            Broadcast("LateUpdate");

            RunDestroys();
            if (s_PendingScene >= 0) LoadSceneNow(s_PendingScene);
            Sweep();
            Input.EndFrame();
        }
    }
}
