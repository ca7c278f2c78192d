// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// EngineHost is the engine's own part, driven by example/ and tests: scene builders and loads,
// the frame loop on a fixed game clock, script messages found by reflection, coroutines,
// destruction (deferred to the end of the running phase inside a frame), keys and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class EngineHost
{
    public const float FrameTime = 0.02f;               // Time.deltaTime of every frame

    static double clock;
    static readonly Dictionary<string, Action> scenes = new();
    static readonly List<GameObject> objects = new();   // creation order; prefabs are left out
    static readonly List<Coroutine> coroutines = new();
    static readonly List<Object> pendingDestroy = new();
    static List<Action> nextFrame = new();
    static HashSet<KeyCode> keysPressed = new(), keysNow = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    static string pendingScene;
    static bool loading;
    static int logTaken;

    internal static bool InFrame, Building;
    internal static double Clock => clock;

    public static float Time => (float)clock;           // game clock (seconds), starts at 0
    public static int FrameCount { get; private set; }
    public static string SceneName { get; private set; } = "";
    public static bool HasQuit { get; internal set; }   // Application.Quit was called
    public static List<string> LogLines { get; } = new();
    public static List<Exception> Exceptions { get; } = new();  // thrown by scripts (also logged)
    public static event Action Frame;                    // once a frame, after Updates and coroutines
    public static event Action Resetting;                // stand-ins clear their static state

    public static void RegisterScene(string name, Action build) => scenes[name] = build;

    // Destroys what is not DontDestroyOnLoad (prefabs are assets and stay), runs the builder,
    // then Awake and OnEnable on the live objects in creation order.
    public static void LoadScene(string name)
    {
        if (!scenes.TryGetValue(name, out var build))
        {
            Log("[error] Scene '" + name + "' couldn't be loaded: it is not registered");
            return;
        }
        if (loading) { pendingScene = name; return; }
        loading = true;
        foreach (var go in objects.ToArray())
            if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
        objects.RemoveAll(o => o.destroyed);
        SceneName = name;
        Building = true;
        Guard(build);
        Building = false;
        foreach (var go in objects.ToArray()) RefreshObject(go);
        loading = false;
        if (pendingScene != null && !InFrame) LoadPending();
    }

    static void LoadPending()
    {
        var name = pendingScene;
        pendingScene = null;
        LoadScene(name);
    }

    // Application.LoadLevel: carried out at the end of the current frame, or at once outside one.
    internal static void RequestLoad(string name)
    {
        pendingScene = name;
        if (!InFrame && !loading) LoadPending();
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++) RunFrame();
    }

    public static void RunSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
    public static void PressKeyUp(KeyCode key) => keysPressed.Add(key);
    internal static bool KeyUp(KeyCode key) => keysNow.Contains(key);
    public static void Log(string line) => LogLines.Add(line);

    public static List<string> TakeLog()
    {
        var lines = LogLines.Skip(logTaken).ToList();
        logTaken = LogLines.Count;
        return lines;
    }

    public static void RunNextFrame(Action action) => nextFrame.Add(action);
    public static IEnumerable<GameObject> AllObjects() => objects.Where(o => o.IsLive).ToList();
    internal static void Register(GameObject go) => objects.Add(go);

    // Marks root (and so its children) as a prefab: not live, its scripts never run.
    public static GameObject Prefab(GameObject root)
    {
        root.prefabRoot = true;
        foreach (var go in root.Tree()) objects.Remove(go);
        RefreshTree(root);
        return root;
    }

    public static void Reset()
    {
        InFrame = Building = false;
        loading = true;     // a LoadLevel from OnDestroy is dropped below
        foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
        loading = false;
        objects.Clear();
        coroutines.Clear();
        pendingDestroy.Clear();
        nextFrame.Clear();
        keysPressed.Clear();
        pendingScene = null;
        clock = 0;
        FrameCount = 0;
        HasQuit = false;
        SceneName = "";
        Random.Reseed();
        Guard(() => Resetting?.Invoke());
        LogLines.Clear();
        Exceptions.Clear();
        logTaken = 0;
    }

    // One frame: clock, queued actions, Start, Update, coroutines, Frame, OnGUI, keys, scene load.
    static void RunFrame()
    {
        InFrame = true;
        clock += FrameTime;
        FrameCount++;
        (keysNow, keysPressed) = (keysPressed, new HashSet<KeyCode>());
        var actions = nextFrame;
        nextFrame = new();
        foreach (var a in actions) Guard(a);
        FlushDestroys();
        var list = Behaviours();
        foreach (var b in list.Where(b => b.enabledState && !b.started))
        {
            b.started = true;
            if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
        }
        FlushDestroys();
        foreach (var b in list) if (b.enabledState && b.started) Call(b, "Update");
        FlushDestroys();
        foreach (var c in coroutines.ToArray()) c.Tick();
        coroutines.RemoveAll(c => c.done);
        FlushDestroys();
        Guard(() => Frame?.Invoke());
        FlushDestroys();
        foreach (var b in Behaviours()) if (b.enabledState) Call(b, "OnGUI");
        keysNow.Clear();
        FlushDestroys();
        InFrame = false;
        objects.RemoveAll(o => o.destroyed);
        if (pendingScene != null) LoadPending();
    }

    static List<Behaviour> Behaviours() =>
        objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

    internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => g.IsLive).ToArray();

    // ---- script messages ----

    // A method of that name on the script's own classes (public or private), not the engine's.
    internal static MethodInfo FindMethod(Type type, string name)
    {
        if (methods.TryGetValue((type, name), out var found)) return found;
        for (var t = type; t != null && found == null && !(t.Namespace ?? "").StartsWith("UnityEngine"); t = t.BaseType)
            found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
        return methods[(type, name)] = found;
    }

    // Calls the message if the script has it; exceptions are logged and kept, as Unity goes on.
    internal static object Call(Component c, string name, object arg = null, bool hasArg = false)
    {
        var m = FindMethod(c.GetType(), name);
        if (m == null) return null;
        var ps = m.GetParameters();
        var pt = ps.Length == 1 ? ps[0].ParameterType : null;
        var args = pt == null ? null : new[] { hasArg ? arg : pt.IsValueType ? Activator.CreateInstance(pt) : null };
        try { return m.Invoke(c, args); }
        catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
        catch (ArgumentException e) { Report(e); }
        return null;
    }

    internal static void Report(Exception e)
    {
        Exceptions.Add(e);
        var at = e.TargetSite == null ? "" : " (in " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name + ")";
        Log("[exception] " + e.GetType().Name + ": " + e.Message + at);
    }

    internal static void Guard(Action a)
    {
        try { a(); }
        catch (Exception e) { Report(e); }
    }

    // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's state; while a
    // scene builder runs nothing is called (the load does it afterwards).
    internal static void Refresh(Behaviour b)
    {
        if (Building) return;
        var go = b.gameObject;
        bool active = !b.destroyed && go.IsLive && go.activeInHierarchy;
        if (active && !b.awoken)
        {
            b.awoken = true;
            Call(b, "Awake");
        }
        if (!active) StopCoroutines(b);
        bool on = active && b.enabled && !b.destroyed && go.activeInHierarchy;
        if (on == b.enabledState) return;
        b.enabledState = on;
        Call(b, on ? "OnEnable" : "OnDisable");
    }

    internal static void RefreshObject(GameObject go)
    {
        foreach (var b in go.components.OfType<Behaviour>().ToArray()) Refresh(b);
    }

    internal static void RefreshTree(GameObject root)
    {
        foreach (var go in root.Tree()) RefreshObject(go);
    }

    // ---- destruction ----

    internal static void Destroy(Object o)
    {
        if (ReferenceEquals(o, null) || o.destroyed) return;
        if (!InFrame) DestroyNow(o);
        else if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
    }

    static void FlushDestroys()
    {
        while (pendingDestroy.Count > 0)
        {
            var o = pendingDestroy[0];
            pendingDestroy.RemoveAt(0);
            DestroyNow(o);
        }
    }

    // OnDisable for all, then OnDestroy for the awoken; a coroutine dies with its owner.
    internal static void DestroyNow(Object o)
    {
        if (ReferenceEquals(o, null) || o.destroyed || o is Transform) return;
        var go = o as GameObject;
        var scripts = go != null ? go.Tree().SelectMany(g => g.components.OfType<Behaviour>()).ToList()
            : o is Behaviour one ? new List<Behaviour> { one } : new List<Behaviour>();
        foreach (var b in scripts.Where(b => b.enabledState))
        {
            b.enabledState = false;
            Call(b, "OnDisable");
        }
        foreach (var b in scripts.Where(b => b.awoken && !b.destroyed)) Call(b, "OnDestroy");
        if (go != null)
        {
            foreach (var g in go.Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            go.transform.Detach();
        }
        o.destroyed = true;
        if (o is Component comp) comp.gameObject.components.Remove(comp);
    }

    // ---- coroutines ----

    internal static void AddCoroutine(Coroutine c) => coroutines.Add(c);

    internal static void StopCoroutines(Behaviour owner, IEnumerator routine = null)
    {
        foreach (var c in coroutines)
            if (ReferenceEquals(c.owner, owner) && (routine == null || c.routine == routine)) c.done = true;
    }
}

public class YieldInstruction { }

// Resumes once the game clock has advanced the given seconds (0: the next frame).
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// A running IEnumerator of a MonoBehaviour; it dies with its behaviour or when the object is
// deactivated. Yielding null, a WWW or anything else resumes on the next frame.
public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator routine;
    internal bool done;
    Coroutine waitFor;
    double resumeAt;
    int resumeFrame;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

    // Runs the enumerator to its next yield and notes what it waits for.
    internal void Advance()
    {
        object y;
        try
        {
            if (!routine.MoveNext()) { done = true; return; }
            y = routine.Current;
        }
        catch (Exception e)
        {
            done = true;
            EngineHost.Report(e);
            return;
        }
        resumeFrame = EngineHost.FrameCount + 1;
        resumeAt = y is WaitForSeconds w ? EngineHost.Clock + w.seconds : 0;
        waitFor = y as Coroutine ?? (y is IEnumerator inner ? owner.StartCoroutine(inner) : null);
    }

    internal void Tick()
    {
        if (done) return;
        if (owner.destroyed || !owner.gameObject.activeInHierarchy) done = true;
        else if ((waitFor == null || waitFor.done) && EngineHost.FrameCount >= resumeFrame && EngineHost.Clock + 1e-6 >= resumeAt) Advance();
    }
}
