// Host side of the engine stand-in (not Unity API): object registry, frame loop, messages, coroutines, Invoke, destroy, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameDelta = 1f / 60f;
        public const int RandomSeed = 12345;

        // --- host settings ---
        public static Action<string> SceneBuilder;
        public static TextWriter LogWriter = Console.Out;
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitRequested { get; internal set; }
        public static int ErrorCount { get; private set; }
        public static readonly List<string> Errors = new List<string>();

        static Engine()
        {
            Resources.RegisterImporters();
        }

        static string _persistentDataPath;
        static string _streamingAssetsPath;

        public static string PersistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                    if (string.IsNullOrEmpty(_persistentDataPath))
                    {
                        _persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata", "persistent");
                    }
                }
                return _persistentDataPath;
            }
            set
            {
                _persistentDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static string StreamingAssetsPath
        {
            get
            {
                if (_streamingAssetsPath == null)
                {
                    _streamingAssetsPath = Environment.GetEnvironmentVariable("GAME_STREAMING_PATH");
                    if (string.IsNullOrEmpty(_streamingAssetsPath))
                    {
                        _streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
                    }
                }
                return _streamingAssetsPath;
            }
            set { _streamingAssetsPath = value; }
        }

        // --- state ---
        static readonly List<GameObject> _gameObjects = new List<GameObject>();
        static readonly List<Component> _components = new List<Component>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> _needStart = new List<MonoBehaviour>();
        static readonly List<Behaviour> _pendingAwake = new List<Behaviour>();
        static readonly List<Object> _endOfFrameDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> _timedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, int> _levelIndex = new Dictionary<string, int>();
        static int _deferDepth;
        static bool _needsCompact;
        static bool _quitHandled;
        internal static string _pendingLoad;
        internal static AsyncOperation _pendingLoadOp;

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public bool Cancelled;
        }

        // Destroys every object (no messages), clears scheduled work, resets time, input and statics; reloads PlayerPrefs.
        public static void Reset()
        {
            foreach (GameObject go in _gameObjects)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
            }
            _gameObjects.Clear();
            _components.Clear();
            _behaviours.Clear();
            _needStart.Clear();
            _pendingAwake.Clear();
            _endOfFrameDestroy.Clear();
            _timedDestroy.Clear();
            foreach (Coroutine c in _coroutines)
            {
                c._done = true;
            }
            _coroutines.Clear();
            _invokes.Clear();
            _levelIndex.Clear();
            _deferDepth = 0;
            _needsCompact = false;
            _quitHandled = false;
            _pendingLoad = null;
            _pendingLoadOp = null;
            QuitRequested = false;
            ErrorCount = 0;
            Errors.Clear();
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.ResetState();
            Time.Reset();
            Input.Reset();
            // Every Reset seeds Random with the fixed RandomSeed, whereas Unity gives its
            // generator a different seed on each launch.
            Random.seed = RandomSeed;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            QualitySettings.ResetState();
            PlayerPrefs.Reload();
        }

        // Builds the first scene: Awake is deferred while build runs, then Awake + OnEnable run in creation order.
        public static void BuildScene(Action build, string sceneName = "startScene")
        {
            Application._loadedLevelName = sceneName;
            BeginDefer();
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndDefer();
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        // Runs s*60 frames whatever the time scale.
        public static void RunSeconds(float s)
        {
            RunFrames((int)Math.Round(s / FrameDelta));
        }

        public static void Frame()
        {
            Time._frameCount++;
            // Every frame advances the clocks by exactly FrameDelta (1/60 s), whatever real time
            // has passed, and time and deltaTime are also scaled by timeScale. In Unity, deltaTime
            // follows the wall clock.
            Time._unscaledDeltaTime = FrameDelta;
            Time._deltaTime = FrameDelta * Time.timeScale;
            Time._unscaledTime += FrameDelta;
            Time._time += Time._deltaTime;
            Input.NextFrame();

            if (_pendingLoad != null)
            {
                DoLoadLevel();
            }
            RunStarts();
            RunFixedUpdates();
            RunMessage("Update");
            StepCoroutines();
            RunInvokes();
            RunMessage("LateUpdate");
            ProcessDestroys();
            if (QuitRequested && !_quitHandled)
            {
                _quitHandled = true;
                foreach (MonoBehaviour b in _behaviours.ToArray())
                {
                    if (!b._destroyed && b._awoken && b._gameObject.activeInHierarchy)
                    {
                        CallMessage(b, "OnApplicationQuit", null);
                    }
                }
                PlayerPrefs.Save();
            }
            Compact();
        }

        internal static void RecordError(string message)
        {
            ErrorCount++;
            Errors.Add(message);
            LogWriter.WriteLine(message);
        }

        internal static void Register(GameObject go)
        {
            _gameObjects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            _components.Add(c);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            List<Object> list = new List<Object>();
            if (type.IsAssignableFrom(typeof(GameObject)) && type != typeof(Object))
            {
                foreach (GameObject go in _gameObjects)
                {
                    if (!go._destroyed && go.activeInHierarchy)
                    {
                        list.Add(go);
                    }
                }
                return list;
            }
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c) && c._gameObject.activeInHierarchy)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        internal static void CollectTree(GameObject root, List<GameObject> into)
        {
            into.Add(root);
            foreach (Transform c in root._transform._children)
            {
                if (!c._destroyed)
                {
                    CollectTree(c._gameObject, into);
                }
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in _gameObjects)
                {
                    if (!go._destroyed && go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in _gameObjects)
            {
                if (go._destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go._transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t._parent;
                    if (t == null || t.name != parts[i])
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok && (!rooted || t._parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        static readonly Dictionary<string, Type> _typeByName = new Dictionary<string, Type>();

        internal static Type FindTypeByName(string name, Type baseType)
        {
            string key = baseType.FullName + ":" + name;
            Type found;
            if (_typeByName.TryGetValue(key, out found))
            {
                return found;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        // prefer the global namespace (game classes)
                        if (found == null || t.Namespace == null)
                        {
                            found = t;
                        }
                    }
                }
            }
            if (found != null)
            {
                _typeByName[key] = found;   // misses are not cached: the assembly may load later
            }
            return found;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + (type == null ? "null" : type.Name) + " is not a component type");
                return null;
            }
            if (type == typeof(Transform))
            {
                return go._transform;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            c._gameObject = go;
            go._components.Add(c);
            RegisterComponent(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                _behaviours.Add(mb);
                _needStart.Add(mb);
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (_deferDepth > 0)
                {
                    b._awakePending = true;
                    _pendingAwake.Add(b);
                }
                else
                {
                    Activate(b);
                }
            }
            return c;
        }

        static void BeginDefer()
        {
            _deferDepth++;
        }

        static void EndDefer()
        {
            _deferDepth--;
            if (_deferDepth > 0)
            {
                return;
            }
            _deferDepth = 0;
            while (_pendingAwake.Count > 0)
            {
                Behaviour[] list = _pendingAwake.ToArray();
                _pendingAwake.Clear();
                foreach (Behaviour b in list)
                {
                    b._awakePending = false;
                    Activate(b);
                }
            }
        }

        // Awake (once, when active in hierarchy) then OnEnable/OnDisable as needed.
        static void Activate(Behaviour b)
        {
            if (b._destroyed || b._awakePending)
            {
                return;
            }
            if (!b._awoken)
            {
                if (!b._gameObject.activeInHierarchy)
                {
                    return;
                }
                b._awoken = true;
                CallMessage(b, "Awake", null);
            }
            SyncEnabled(b);
        }

        internal static void SyncEnabled(Behaviour b)
        {
            if (b._destroyed || b._dying || !b._awoken || b._awakePending)
            {
                return;
            }
            bool should = b._enabled && b._gameObject.activeInHierarchy;
            if (should && !b._enableSent)
            {
                b._enableSent = true;
                CallMessage(b, "OnEnable", null);
            }
            else if (!should && b._enableSent)
            {
                b._enableSent = false;
                CallMessage(b, "OnDisable", null);
            }
        }

        internal static void HierarchyActivationChanged(GameObject root)
        {
            if (root._destroyed)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            CollectTree(root, all);
            foreach (GameObject go in all)
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go._components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || b._destroyed)
                    {
                        continue;
                    }
                    if (active)
                    {
                        Activate(b);
                    }
                    else
                    {
                        SyncEnabled(b);
                        MonoBehaviour mb = b as MonoBehaviour;
                        if (mb != null)
                        {
                            StopCoroutines(mb, x => true);
                        }
                    }
                }
            }
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> _methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // All methods of that name with 0 or 1 parameter, most derived first, any access level.
        static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!_methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                _methodCache[type] = byName;
            }
            MethodInfo[] result;
            if (byName.TryGetValue(name, out result))
            {
                return result;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        list.Add(m);
                    }
                }
            }
            result = list.ToArray();
            byName[name] = result;
            return result;
        }

        // Picks the overload for a call with or without one argument.
        static MethodInfo Pick(MethodInfo[] methods, object arg, bool hasArg, bool allowParamWithoutArg)
        {
            if (hasArg)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                    {
                        return m;
                    }
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            if (!hasArg && allowParamWithoutArg)
            {
                foreach (MethodInfo m in methods)
                {
                    return m;
                }
            }
            return null;
        }

        static object Call(Object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null && pt.IsValueType)
                {
                    arg = Activator.CreateInstance(pt);
                }
                args = new object[] { arg };
            }
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // Engine message: called if the behaviour declares it; an IEnumerator result runs as a coroutine.
        internal static void CallMessage(Behaviour b, string name, object[] args)
        {
            MethodInfo m = Pick(Methods(b.GetType(), name), args == null ? null : args[0], args != null, args == null ? false : true);
            if (m == null)
            {
                return;
            }
            object r = Call(b, m, args == null ? null : args[0]);
            IEnumerator e = r as IEnumerator;
            MonoBehaviour mb = b as MonoBehaviour;
            // Here any message whose method returns an IEnumerator becomes a coroutine, Awake and
            // Update included. Unity runs Start and certain event messages this way, but not Awake
            // or Update.
            if (e != null && mb != null && !mb._destroyed)
            {
                StartCoroutine(mb, e);
            }
        }

        internal static bool HasMessage(Type type, string name)
        {
            return Methods(type, name).Length > 0;
        }

        static bool SendTo(GameObject go, string name, object arg, bool hasArg)
        {
            bool found = false;
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb._destroyed)
                {
                    continue;
                }
                MethodInfo m = Pick(Methods(mb.GetType(), name), arg, hasArg, true);
                if (m != null)
                {
                    found = true;
                    Call(mb, m, arg);
                }
            }
            return found;
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            if (go._destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (!SendTo(go, name, arg, hasArg))
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b._destroyed && b._started && b._enabled && b._gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 20; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in _needStart.ToArray())
                {
                    if (b._destroyed)
                    {
                        _needStart.Remove(b);
                        continue;
                    }
                    if (b._started || !b._awoken || b._awakePending || !b._enabled || !b._gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    b._started = true;
                    _needStart.Remove(b);
                    any = true;
                    CallMessage(b, "Start", null);
                }
                if (!any)
                {
                    break;
                }
            }
        }

        static void RunMessage(string name)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
            {
                if (Runs(b) && HasMessage(b.GetType(), name))
                {
                    CallMessage(b, name, null);
                }
            }
        }

        static void RunFixedUpdates()
        {
            double step = Time.fixedDeltaTime > 0f ? Time.fixedDeltaTime : 0.02;
            int n = 0;
            while (Time._fixedTime <= Time._time + 1e-6 && n < 10)
            {
                Time._fixedTime += step;
                n++;
                float saved = Time._deltaTime;
                Time._deltaTime = (float)step;
                RunMessage("FixedUpdate");
                Time._deltaTime = saved;
            }
            // At most 10 FixedUpdate steps run per frame. If fixed time is still behind after
            // that, it jumps to one step past Time.time and the missed steps are dropped. For
            // example, at timeScale 100 a frame adds about 1.67 s, which would need about 83 steps
            // of 0.02 s, but only 10 run. Unity limits this catch-up through Time.maximumDeltaTime
            // instead.
            if (n == 10 && Time._fixedTime <= Time._time)
            {
                Time._fixedTime = Time._time + step;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner._destroyed || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c._owner = owner;
            c._stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c._done)
                {
                    return;
                }
                if (c._stack.Count == 0)
                {
                    c._done = true;
                    return;
                }
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c._done = true;
                    return;
                }
                if (c._done)
                {
                    return;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    continue;
                }
                object y = top.Current;
                c._resumeFrame = Time._frameCount + 1;
                c._resumeTime = 0.0;
                c._waitFor = null;
                c._waitOp = null;
                if (y is WaitForSeconds)
                {
                    c._resumeTime = Time._time + ((WaitForSeconds)y)._seconds;
                }
                else if (y is IEnumerator)
                {
                    c._stack.Push((IEnumerator)y);
                    continue;
                }
                else if (y is Coroutine)
                {
                    Coroutine other = (Coroutine)y;
                    if (!other._done)
                    {
                        c._waitFor = other;
                    }
                }
                else if (y is AsyncOperation)
                {
                    c._waitOp = (AsyncOperation)y;
                }
                return;
            }
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done)
                {
                    continue;
                }
                if (c._owner._destroyed || !c._owner._gameObject.activeInHierarchy)
                {
                    c._done = true;
                    continue;
                }
                if (Time._frameCount < c._resumeFrame || Time._time + 1e-5 < c._resumeTime)
                {
                    continue;
                }
                if (c._waitFor != null && !c._waitFor._done)
                {
                    continue;
                }
                if (c._waitOp != null && !c._waitOp.isDone)
                {
                    continue;
                }
                Step(c);
            }
            _coroutines.RemoveAll(c => c._done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (c._owner == (object)owner && !c._done && match(c))
                {
                    c._done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            InvokeEntry e = new InvokeEntry();
            e.Target = target;
            e.Method = method;
            e.Due = Time._time + time;
            _invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in _invokes)
            {
                if (e.Target == (object)target && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (e.Cancelled)
                {
                    continue;
                }
                if (e.Target._destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time._time + 1e-5 < e.Due)
                {
                    continue;
                }
                e.Cancelled = true;
                MethodInfo m = Pick(Methods(e.Target.GetType(), e.Method), null, false, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                Call(e.Target, m, null);
            }
            _invokes.RemoveAll(e => e.Cancelled);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                _timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time._time + t));
            }
            else if (!obj._destroyQueued)
            {
                obj._destroyQueued = true;
                _endOfFrameDestroy.Add(obj);
            }
        }

        static void ProcessDestroys()
        {
            for (int i = _timedDestroy.Count - 1; i >= 0; i--)
            {
                if (Time._time + 1e-5 >= _timedDestroy[i].Value)
                {
                    ScheduleDestroy(_timedDestroy[i].Key, 0f);
                    _timedDestroy.RemoveAt(i);
                }
            }
            while (_endOfFrameDestroy.Count > 0)
            {
                Object[] list = _endOfFrameDestroy.ToArray();
                _endOfFrameDestroy.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed || obj._dying)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj._destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                g._dying = true;
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g._components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && !b._destroyed && b._enableSent)
                    {
                        b._enableSent = false;
                        CallMessage(b, "OnDisable", null);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g._components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && !b._destroyed && b._awoken)
                    {
                        CallMessage(b, "OnDestroy", null);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g._components)
                {
                    c._destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        StopCoroutines(mb, x => true);
                    }
                }
                g._destroyed = true;
            }
            Transform p = go._transform._parent;
            if (p != null)
            {
                p._children.Remove(go._transform);
                go._transform._parent = null;
            }
            _needsCompact = true;
        }

        static void DestroyComponent(Component c)
        {
            c._dying = true;
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b._enableSent)
                {
                    b._enableSent = false;
                    CallMessage(b, "OnDisable", null);
                }
                if (b._awoken)
                {
                    CallMessage(b, "OnDestroy", null);
                }
            }
            c._destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, x => true);
            }
            c._gameObject._components.Remove(c);
            _needsCompact = true;
        }

        static void Compact()
        {
            if (!_needsCompact)
            {
                return;
            }
            _needsCompact = false;
            _gameObjects.RemoveAll(g => g._destroyed);
            _components.RemoveAll(c => c._destroyed);
            _behaviours.RemoveAll(c => c._destroyed);
            _needStart.RemoveAll(c => c._destroyed);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = original.ShallowCopy();
                copy._destroyQueued = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = go ?? comp._gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root;
            BeginDefer();
            try
            {
                root = CopyTree(src, null, map, sources);
                root.name = src.name + "(Clone)";
                Transform rt = root._transform, st = src._transform;
                rt._localPosition = position ?? st.position;
                rt._localRotation = rotation ?? st.rotation;
                rt._localScale = st._localScale;
                foreach (Component s in sources)
                {
                    CopyFields(s, (Component)map[s], map);
                }
            }
            finally
            {
                EndDefer();
            }
            return go != null ? root : map[comp];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject dst = new GameObject(src.name);
            dst._activeSelf = src._activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src._transform] = dst._transform;
            if (parent != null)
            {
                dst._transform._parent = parent;
                parent._children.Add(dst._transform);
            }
            dst._transform._localPosition = src._transform._localPosition;
            dst._transform._localRotation = src._transform._localRotation;
            dst._transform._localScale = src._transform._localScale;
            foreach (Component c in src._components.ToArray())
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component d = AddComponent(dst, c.GetType());
                if (d == null)
                {
                    continue;
                }
                map[c] = d;
                sources.Add(c);
                Behaviour sb = c as Behaviour;
                if (sb != null)
                {
                    ((Behaviour)d)._enabled = sb._enabled;
                }
            }
            foreach (Transform child in src._transform._children.ToArray())
            {
                if (!child._destroyed)
                {
                    CopyTree(child._gameObject, dst._transform, map, sources);
                }
            }
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> _copyFields = new Dictionary<Type, FieldInfo[]>();

        // Instance fields below the engine's base classes, minus delegates and [NonSerialized].
        static FieldInfo[] CopyableFields(Type type)
        {
            FieldInfo[] result;
            if (_copyFields.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every other instance field is copied, public or private, with or without
                    // SerializeField. Only [NonSerialized] fields and delegate fields are skipped.
                    // Unity's Instantiate copies only serialized fields, and the clone's other
                    // fields keep their initial values.
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            result = list.ToArray();
            _copyFields[type] = result;
            return result;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopyableFields(src.GetType()))
            {
                f.SetValue(dst, MapValue(f.GetValue(src), map));
            }
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array a = v as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(MapValue(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in src)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            if (vt.IsSerializable && !typeof(Delegate).IsAssignableFrom(vt) && vt.GetConstructor(Type.EmptyTypes) != null)
            {
                // [Serializable] plain classes are copied by value, as the engine serializes them.
                object copy = Activator.CreateInstance(vt);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, MapValue(f.GetValue(v), map));
                    }
                }
                return copy;
            }
            // Any other reference value, such as a dictionary, ends up shared by the original and
            // the clone. Unity does not serialize such fields, so a Unity clone would keep its own
            // initializer value instead.
            return v;
        }

        internal static int LevelIndex(string name)
        {
            int i;
            if (!_levelIndex.TryGetValue(name, out i))
            {
                // Indices follow the order in which scene names are first seen since the last
                // Reset, starting at 0. Unity takes level indices from the build settings list.
                i = _levelIndex.Count;
                _levelIndex[name] = i;
            }
            return i;
        }

        internal static AsyncOperation ScheduleLoad(string name)
        {
            _pendingLoad = name;
            _pendingLoadOp = new AsyncOperation();
            return _pendingLoadOp;
        }

        static void DoLoadLevel()
        {
            string name = _pendingLoad;
            AsyncOperation op = _pendingLoadOp;
            _pendingLoad = null;
            _pendingLoadOp = null;
            try
            {
                foreach (GameObject go in _gameObjects.ToArray())
                {
                    if (!go._destroyed && !go._dying && go._transform._parent == null && !go._dontDestroyOnLoad)
                    {
                        DestroyGameObject(go);
                    }
                }
                Compact();
                int level = LevelIndex(name);
                Application._loadedLevelName = name;
                BeginDefer();
                try
                {
                    if (SceneBuilder != null)
                    {
                        SceneBuilder(name);
                    }
                    else
                    {
                        Debug.LogError("No scene builder set; cannot load scene '" + name + "'");
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    EndDefer();
                }
                foreach (MonoBehaviour b in _behaviours.ToArray())
                {
                    if (!b._destroyed && b._awoken && b._gameObject.activeInHierarchy)
                    {
                        CallMessage(b, "OnLevelWasLoaded", new object[] { level });
                    }
                }
            }
            finally
            {
                if (op != null)
                {
                    op._isDone = true;
                }
            }
        }
    }
}
