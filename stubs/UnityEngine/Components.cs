// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// Component, Behaviour, MonoBehaviour (scripts: messages and coroutines), Transform and
// RectTransform (a simple hierarchy: positions add up along the parents, rotation is only stored).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject owner;

    public GameObject gameObject => owner;
    public Transform transform => owner.transform;
    public override string name { get => owner.name; set => owner.name = value; }
    public string tag { get => owner.tag; set => owner.tag = value; }
    public bool CompareTag(string t) => owner.tag == t;

    public T GetComponent<T>() => owner.GetComponent<T>();
    public Component GetComponent(Type type) => owner.GetComponent(type);
    public T[] GetComponents<T>() => owner.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName) => owner.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    bool enabledField = true;
    [NonSerialized] internal bool awoken, enabledState, started;

    // Enabling or disabling calls OnEnable/OnDisable (on an active, live object).
    public bool enabled
    {
        get => enabledField;
        set
        {
            if (enabledField == value) return;
            enabledField = value;
            EngineHost.Refresh(this);
        }
    }

    public bool isActiveAndEnabled => enabledField && owner.activeInHierarchy;
}

// Scripts. The engine finds their messages by name (Awake, OnEnable, Start, Update, OnGUI,
// OnDisable, OnDestroy, OnApplicationPause, OnMouseUp ...), public or private.
public class MonoBehaviour : Behaviour
{
    // Runs the routine at once up to its first yield.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (routine == null) return null;
        if (!owner.activeInHierarchy)
        {
            EngineHost.Log("[error] Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        var c = new Coroutine(this, routine);
        EngineHost.AddCoroutine(c);
        c.Advance();
        return c;
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.done = true;
    }

    public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, routine);
    public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
}

public class Transform : Component, IEnumerable
{
    [NonSerialized] internal Transform parentField;
    [NonSerialized] internal List<Transform> children = new();

    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Transform parent { get => parentField; set => SetParent(value, true); }
    public Transform root => parentField == null ? this : parentField.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    // World position: the local positions summed up the parents.
    public Vector3 position
    {
        get => parentField == null ? localPosition : parentField.position + localPosition;
        set => localPosition = parentField == null ? value : value - parentField.position;
    }

    public Quaternion rotation { get => localRotation; set => localRotation = value; }

    public void SetParent(Transform p) => SetParent(p, true);

    public void SetParent(Transform p, bool worldPositionStays)
    {
        var world = position;
        Detach();
        if (p != null) Attach(p);
        if (worldPositionStays) position = world;
        EngineHost.RefreshTree(gameObject);
    }

    internal void Attach(Transform p)
    {
        parentField = p;
        p.children.Add(this);
    }

    internal void Detach()
    {
        parentField?.children.Remove(this);
        parentField = null;
    }

    // A child by name, or a path of names separated by '/'.
    public Transform Find(string path)
    {
        var t = this;
        foreach (var part in path.Split('/'))
        {
            t = t.children.FirstOrDefault(c => c.name == part);
            if (t == null) return null;
        }
        return t;
    }

    public void SetAsLastSibling() => MoveSibling(true);
    public void SetAsFirstSibling() => MoveSibling(false);

    void MoveSibling(bool last)
    {
        if (parentField == null) return;
        parentField.children.Remove(this);
        parentField.children.Insert(last ? parentField.children.Count : 0, this);
    }
}

// The transform of every object here. anchoredPosition is the local x and y.
public sealed class RectTransform : Transform
{
    public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

    public Vector2 anchoredPosition
    {
        get => localPosition;
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
}
