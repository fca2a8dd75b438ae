// Stand-in only: the engine's player loop (messages, coroutines, invokes, triggers, agents, destroys, scene loads) for a host to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>
    /// Static registry of the loaded scene's objects and components, driven one frame at a time by
    /// the host. Each Frame advances time, runs pending Start calls, then Update, coroutines,
    /// Invokes, trigger checks and agent moves, then applies queued destroys, compacts the lists
    /// and performs any requested scene load. Messages are found by reflection and cached per type.
    /// Unlike the engine, it sends no FixedUpdate or LateUpdate and does no rendering.
    /// </summary>
    public static class PlayerLoop
    {
        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerExit, OnApplicationPause;
        }

        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public float at;
            public int frame;
        }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
        internal static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        /// <summary>The scene's components by type, so that finding them does not walk every object.</summary>
        internal static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<string, int> sceneIndices = new Dictionary<string, int>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static bool building, listsDirty;
        static int pendingLoad = -1;

        public static int frameCount { get; private set; }
        public static int loadedLevel { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every live object of the loaded scene, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return sceneObjects.Where(g => !g.destroyed); } }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            sceneIndices[name] = buildIndex;
            builders[buildIndex] = build;
        }

        /// <summary>
        /// Loads at once, destroying the current scene inside this call; Unity's
        /// SceneManager.LoadScene finishes the load in the next frame, which RequestLoad imitates.
        /// </summary>
        public static void LoadScene(string name) { LoadSceneNow(IndexOf(name)); }

        public static void LoadScene(int buildIndex) { LoadSceneNow(buildIndex); }

        internal static void RequestLoad(string name) { pendingLoad = IndexOf(name); }

        internal static void RequestLoad(int buildIndex) { pendingLoad = buildIndex; }

        static int IndexOf(string name)
        {
            if (!sceneIndices.TryGetValue(name, out int index))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return index;
        }

        /// <summary>Marks an object built for the host as a prefab: it leaves the scene and gets no messages.</summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.isPrefab = true;
                sceneObjects.Remove(go);
                foreach (Component c in go.components) Detach(c);
            }
        }

        /// <summary>Forgets every object, time and input: a fresh engine for the next test.</summary>
        public static void Reset()
        {
            ClearScene();
            frameCount = 0;
            loadedLevel = -1;
            pendingLoad = -1;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.unscaledDeltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            RunStarts();
            foreach (MonoBehaviour mb in updaters.ToArray())
            {
                if (mb.destroyed || !mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (mb.updateAction == null)
                    mb.updateAction = (Action)Delegate.CreateDelegate(typeof(Action), mb, MessagesOf(mb.GetType()).Update);
                try { mb.updateAction(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            RunCoroutines();
            RunInvokes();
            // Triggers are checked after Update and coroutines; in Unity they come from the
            // physics step, which runs before Update.
            Physics.UpdateTriggers();
            foreach (NavMeshAgent agent in agents.ToArray())
                if (!agent.destroyed && agent.enabled && agent.gameObject.activeInHierarchy) agent.Move(Time.deltaTime);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Compact();
            Input.EndFrame();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadSceneNow(index);
            }
        }

        /// <summary>The application goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            // Unity also sends OnApplicationPause(false) to each behaviour once after Awake at
            // startup; here it is sent only when the host calls this method.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = MessagesOf(mb.GetType()).OnApplicationPause;
                if (m != null && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, m, paused);
            }
        }

        static void LoadSceneNow(int index)
        {
            if (!builders.TryGetValue(index, out Action build))
                throw new ArgumentException("Scene with build index " + index + " couldn't be loaded");
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyGameObject(go);
            ClearScene();
            loadedLevel = index;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb) Wake(mb);
        }

        static void ClearScene()
        {
            sceneObjects.Clear();
            behaviours.Clear();
            colliders.Clear();
            rigidbodies.Clear();
            agents.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingStart.Clear();
            updaters.Clear();
            destroyQueue.Clear();
            byType.Clear();
            Physics.Reset();
        }

        internal static void Register(GameObject go) { sceneObjects.Add(go); }

        internal static void Attach(Component c)
        {
            if (c.gameObject.isPrefab) return;
            if (!byType.TryGetValue(c.GetType(), out List<Component> same)) byType[c.GetType()] = same = new List<Component>();
            same.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (MessagesOf(mb.GetType()).Update != null) updaters.Add(mb);
            }
            else if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) rigidbodies.Add(rb);
            if (c is NavMeshAgent agent) agents.Add(agent);
        }

        static void Detach(Component c)
        {
            if (byType.TryGetValue(c.GetType(), out List<Component> same)) same.Remove(c);
            if (c is MonoBehaviour mb) { behaviours.Remove(mb); updaters.Remove(mb); }
            else if (c is Collider col) colliders.Remove(col);
            else if (c is Rigidbody rb) rigidbodies.Remove(rb);
            if (c is NavMeshAgent agent) agents.Remove(agent);
        }

        internal static void ComponentAdded(Component c)
        {
            Attach(c);
            if (c is MonoBehaviour mb && !building && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Subtree(child.gameObject)) yield return go;
        }

        /// <summary>Awake (once) and OnEnable for a behaviour whose object is active.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            Messages m = MessagesOf(mb.GetType());
            if (!mb.awoken)
            {
                mb.awoken = true;
                if (!mb.started) pendingStart.Add(mb);
                if (m.Awake != null) Call(mb, m.Awake);
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                if (m.OnEnable != null) Call(mb, m.OnEnable);
            }
        }

        internal static void Activate(GameObject root)
        {
            if (building || root.isPrefab) return;
            foreach (GameObject go in Subtree(root))
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb) Wake(mb);
        }

        internal static void Deactivate(GameObject root)
        {
            if (building || root.isPrefab) return;
            foreach (GameObject go in Subtree(root))
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb) Disable(mb, true);
        }

        static void Disable(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines) mb.StopAllCoroutines();
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            MethodInfo m = MessagesOf(mb.GetType()).OnDisable;
            if (m != null) Call(mb, m);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb); else Disable(mb, false);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && pendingStart.Count > 0; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in pendingStart.ToArray())
                {
                    if (mb.destroyed || mb.started) { pendingStart.Remove(mb); continue; }
                    if (!mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    pendingStart.Remove(mb);
                    mb.started = true;
                    any = true;
                    MethodInfo start = MessagesOf(mb.GetType()).Start;
                    if (start != null) Call(mb, start);
                }
                if (!any) break;
            }
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, m.Name);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message found by name, as the engine does, to every behaviour on the object.</summary>
        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                // Disabled behaviours are skipped; Unity sends trigger messages to disabled
                // MonoBehaviours as well.
                if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.enabled) continue;
                Messages m = MessagesOf(mb.GetType());
                MethodInfo method = message == "OnTriggerEnter" ? m.OnTriggerEnter : m.OnTriggerExit;
                if (method != null) Call(mb, method, arg);
            }
        }

        static Messages MessagesOf(Type t)
        {
            if (!messages.TryGetValue(t, out Messages m))
            {
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", Type.EmptyTypes),
                    OnEnable = FindMethod(t, "OnEnable", Type.EmptyTypes),
                    Start = FindMethod(t, "Start", Type.EmptyTypes),
                    Update = FindMethod(t, "Update", Type.EmptyTypes),
                    OnDisable = FindMethod(t, "OnDisable", Type.EmptyTypes),
                    OnDestroy = FindMethod(t, "OnDestroy", Type.EmptyTypes),
                    OnTriggerEnter = FindMethod(t, "OnTriggerEnter", new[] { typeof(Collider) }),
                    OnTriggerExit = FindMethod(t, "OnTriggerExit", new[] { typeof(Collider) }),
                    OnApplicationPause = FindMethod(t, "OnApplicationPause", new[] { typeof(bool) }),
                };
                messages[t] = m;
            }
            return m;
        }

        internal static MethodInfo FindMethod(Type t, string name, Type[] args = null)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = args == null
                    ? t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1)
                    : t.GetMethod(name, flags, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = frameCount;
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = current;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.lastFrame == frameCount) continue;
                // Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate,
                // resumes on the next frame; in Unity these resume at the end of the same frame or
                // after the next physics step.
                bool ready = co.waitFor is WaitForSeconds ? Time.time >= co.resumeAt
                    : co.waitFor is Coroutine c ? c.done : true;
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.time + time, frame = frameCount });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.at > Time.time || i.frame >= frameCount || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                MethodInfo m = FindMethod(i.owner.GetType(), i.name, Type.EmptyTypes);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(i.owner, m);
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if ((object)o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            if (root.activeInHierarchy) Deactivate(root);
            foreach (GameObject go in Subtree(root).ToArray())
            {
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
            }
            if (root.transform.m_Parent != null) root.transform.m_Parent.children.Remove(root.transform);
            listsDirty = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && !c.gameObject.isPrefab)
            {
                if (c.gameObject.activeInHierarchy) Disable(mb, true);
                MethodInfo m = MessagesOf(mb.GetType()).OnDestroy;
                if (mb.awoken && m != null) Call(mb, m);
            }
            c.destroyed = true;
            // A Transform is marked destroyed here, so its GameObject's transform then compares as
            // null; Unity refuses to destroy a Transform and logs an error.
            if (!(c is Transform)) c.gameObject.components.Remove(c);
            listsDirty = true;
        }

        static void Compact()
        {
            if (!listsDirty) return;
            listsDirty = false;
            sceneObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            updaters.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            rigidbodies.RemoveAll(r => r.destroyed);
            agents.RemoveAll(a => a.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            foreach (List<Component> same in byType.Values) same.RemoveAll(c => c.destroyed);
        }
    }
}
