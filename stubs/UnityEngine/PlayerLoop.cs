// Stand-in for the Unity engine (not available here): the player loop — life cycle of scripts, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A Tick never calls FixedUpdate and runs no physics step, whereas each Unity frame runs
    /// FixedUpdate zero or more times before Update.
    /// </summary>
    internal static class PlayerLoop
    {
        class DelayedCall
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float repeat;
        }

        class QueuedDestroy
        {
            public Object target;
            public float at;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> held = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<DelayedCall> invokes = new List<DelayedCall>();
        static List<QueuedDestroy> destroyQueue = new List<QueuedDestroy>();
        static Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        static readonly object[] NoArgs = new object[0];
        static int buildDepth;

        // True while a scene, a prefab or a copy is being built.
        internal static bool Building { get { return buildDepth > 0; } }

        internal static void Clear()
        {
            // The game ends as Unity ends one: its enabled scripts are disabled first.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onEnableCalled && !b.destroyed)
                {
                    b.onEnableCalled = false;
                    Call(b, "OnDisable");
                }
            }
            // Scripts get OnDisable but never OnDestroy here, whereas Unity, when the game ends,
            // also calls OnDestroy on the scripts that woke.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            held.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            buildDepth = 0;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Created(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (buildDepth > 0)
            {
                b.held = true;
                held.Add(b);
            }
        }

        // Live objects that are not prefab assets, in creation order.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && !go.transform.root.gameObject.isAsset)
                    yield return go;
            }
        }

        // Objects created inside build wake only after the outermost build has returned.
        internal static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth > 0)
                return;
            List<MonoBehaviour> waking = new List<MonoBehaviour>(held);
            held.Clear();
            foreach (MonoBehaviour b in waking)
                b.held = false;
            foreach (MonoBehaviour b in waking)
                Refresh(b);
        }

        // Brings a script's Awake / OnEnable / OnDisable up to date with its object's state.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.held || b.destroyed || b.owner == null)
                return;
            bool active = b.owner.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                active = !b.destroyed && b.owner.activeInHierarchy;
            }
            if (active && b.isEnabled && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
            else if ((!active || !b.isEnabled) && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
            if (!active)
                StopAllCoroutines(b);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                    Refresh((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                RefreshTree(child.gameObject);
        }

        static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            Tuple<Type, string, int> key = Tuple.Create(type, name, parameterCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            methods[key] = found;
            return found;
        }

        // Start, Update, LateUpdate and OnGUI of the script's class, looked up once.
        static MethodInfo[] FrameMethods(MonoBehaviour b)
        {
            if (b.frameMethods == null)
            {
                Type t = b.GetType();
                b.frameMethods = new MethodInfo[] { FindMethod(t, "Start", 0), FindMethod(t, "Update", 0), FindMethod(t, "LateUpdate", 0), FindMethod(t, "OnGUI", 0) };
            }
            return b.frameMethods;
        }

        // Calls a message method of the script if it has one; exceptions are logged, as Unity does.
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            Run(b, FindMethod(b.GetType(), name, args.Length), args);
        }

        static void Run(MonoBehaviour b, MethodInfo m, object[] args)
        {
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(b, args);
                // Any message method that returns an IEnumerator is run as a coroutine here,
                // whereas Unity allows this only for some messages, such as Start, and reports an
                // error for others, such as Update.
                if (result is IEnumerator && b.owner != null && !b.destroyed)
                    StartCoroutine(b, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine(e.ToString());
        }

        // One frame of the player loop (see EngineHost.Tick).
        internal static void Tick()
        {
            Time.Advance();
            SceneManagement.SceneManager.RunPendingLoad();

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onEnableCalled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Run(b, FrameMethods(b)[0], NoArgs);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onEnableCalled && b.started && !b.destroyed)
                    Run(b, FrameMethods(b)[1], NoArgs);
            }
            ResumeCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onEnableCalled && b.started && !b.destroyed)
                    Run(b, FrameMethods(b)[2], NoArgs);
            }
            // OnGUI runs once a frame here, whereas Unity calls it several times a frame, once for
            // each GUI event, such as layout, repaint and each input event.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onEnableCalled && !b.destroyed)
                    Run(b, FrameMethods(b)[3], NoArgs);
            }
            ResumeCoroutines(true);
            foreach (QueuedDestroy d in destroyQueue.ToArray())
            {
                if (d.at <= Time.time)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.target);
                }
            }
            Input.EndFrame();
            EngineHost.PressedGuiLabel = null;
        }

        // Application messages go to every live script, active or not.
        internal static void SendToAll(string name, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.owner != null && !b.owner.transform.root.gameObject.isAsset)
                    Call(b, name, args);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (b.owner == null || !b.owner.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = b;
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                co.waitFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds)
                    co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed)
                {
                    co.done = true;
                    continue;
                }
                object y = co.waitFor;
                bool ready;
                if (y is WaitForEndOfFrame)
                    ready = endOfFrame;
                else if (endOfFrame || co.yieldFrame >= Time.frameCount)
                    ready = false;
                else if (y is WaitForSeconds)
                    ready = Time.time >= co.resumeAt;
                else if (y is AsyncOperation)
                    ready = ((AsyncOperation)y).isDone;
                else if (y is Coroutine)
                    ready = ((Coroutine)y).done;
                else
                    ready = true;
                if (ready)
                    Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void StopAllCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, b))
                    co.done = true;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
        {
            DelayedCall call = new DelayedCall();
            call.target = b;
            call.method = method;
            call.at = Time.time + time;
            call.repeat = repeat;
            invokes.Add(call);
        }

        static void RunInvokes()
        {
            foreach (DelayedCall call in invokes.ToArray())
            {
                if (!invokes.Contains(call))
                    continue;
                if (call.target.destroyed)
                {
                    invokes.Remove(call);
                    continue;
                }
                if (Time.time < call.at)
                    continue;
                if (call.repeat > 0f)
                    call.at += call.repeat;
                else
                    invokes.Remove(call);
                // A method name the class lacks is silently skipped here, because Run returns on a
                // null method, whereas Unity logs an error that the invoked method couldn't be
                // called.
                Call(call.target, call.method);
            }
        }

        internal static void CancelInvoke(MonoBehaviour b, string method)
        {
            invokes.RemoveAll(c => ReferenceEquals(c.target, b) && (method == null || c.method == method));
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null)
                return;
            QueuedDestroy d = new QueuedDestroy();
            d.target = obj;
            d.at = Time.time + t;
            destroyQueue.Add(d);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                Transform parent = go.transform.parentTransform;
                DestroyTree(go);
                if (parent != null)
                    parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            else if (obj is Transform)
            {
                Console.WriteLine("Destroying the transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour)
                    Retire((MonoBehaviour)c);
                c.destroyed = true;
                if (c.owner != null)
                    c.owner.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                    Retire((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
        }

        // OnDisable and OnDestroy, then the script leaves the loop.
        static void Retire(MonoBehaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
            if (b.awoken)
                Call(b, "OnDestroy");
            b.destroyed = true;
            behaviours.Remove(b);
            held.Remove(b);
            StopAllCoroutines(b);
            CancelInvoke(b, null);
        }
    }
}
