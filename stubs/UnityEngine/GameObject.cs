// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// GameObject: a named, tagged object holding components (its transform first; every object's
// transform is a RectTransform here), active or not, found by name or tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool activeSelfField = true, prefabRoot, dontDestroy;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        components.Add(new RectTransform { owner = this });
        EngineHost.Register(this);
    }

    public GameObject(string name, params Type[] components) : this(name)
    {
        foreach (var t in components) AddComponent(t);
    }

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public Transform transform => (Transform)components[0];
    public bool activeSelf => activeSelfField;
    public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public bool CompareTag(string t) => tag == t;

    // Live: made outside a prefab and not destroyed; only live objects run scripts.
    internal bool IsLive => !destroyed && !IsPrefab;

    internal bool IsPrefab
    {
        get
        {
            for (var t = transform; t != null; t = t.parent) if (t.gameObject.prefabRoot) return true;
            return false;
        }
    }

    // This object and all below it, parents first.
    internal IEnumerable<GameObject> Tree()
    {
        yield return this;
        foreach (var child in transform.children.ToArray())
            foreach (var g in child.gameObject.Tree()) yield return g;
    }

    public void SetActive(bool value)
    {
        if (activeSelfField == value) return;
        activeSelfField = value;
        EngineHost.RefreshTree(this);
    }

    public T GetComponent<T>()
    {
        foreach (var c in components) if (c is T t) return t;
        return default;
    }

    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Adds required components first; on a live object outside a scene build Awake/OnEnable run at once.
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type)) return transform;
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                if (req != null && GetComponent(req) == null) AddComponent(req);
        var c = (Component)Activator.CreateInstance(type, true);
        c.owner = this;
        components.Add(c);
        if (c is Behaviour b) EngineHost.Refresh(b);
        return c;
    }

    // Calls the method (public or private) on every script of this object that has it.
    public void SendMessage(string methodName) => Send(methodName, null, false);
    public void SendMessage(string methodName, object value) => Send(methodName, value, true);

    void Send(string methodName, object value, bool hasValue)
    {
        if (!activeInHierarchy) return;
        bool found = false;
        foreach (var c in components.ToArray())
            if (c is MonoBehaviour && EngineHost.FindMethod(c.GetType(), methodName) != null)
            {
                found = true;
                EngineHost.Call(c, methodName, value, hasValue);
            }
        if (!found) EngineHost.Log("[error] SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name) =>
        EngineHost.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        EngineHost.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
}
