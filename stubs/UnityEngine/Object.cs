// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// Object: the base of engine objects. A destroyed object compares equal to null; Instantiate
// deep-copies a GameObject hierarchy with its components, pointing references into the copied
// hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int nextId;
    int id = ++nextId;
    string objectName = "";
    internal bool destroyed;

    public virtual string name { get => objectName; set => objectName = value; }
    public int GetInstanceID() => id;
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => id;

    // Unity's null check: a destroyed object equals null.
    public static bool operator ==(Object a, Object b)
    {
        if (ReferenceEquals(b, null)) return ReferenceEquals(a, null) || a.destroyed;
        if (ReferenceEquals(a, null)) return b.destroyed;
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    public static void Destroy(Object obj, float delay = 0f) => EngineHost.Destroy(obj);     // delay ignored
    public static void DestroyObject(Object obj, float delay = 0f) => EngineHost.Destroy(obj);
    public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

    public static void DontDestroyOnLoad(Object target)
    {
        var go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null) go.transform.root.gameObject.dontDestroy = true;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object =>
        EngineHost.LiveObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();

    public static Object Instantiate(Object original) => Clone(original, null, Quaternion.identity);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, Quaternion.identity);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

    // Called on a fresh copy after its fields were copied (e.g. a renderer copies its material).
    internal virtual void OnCloned() { }

    static Object Clone(Object original, Vector3? position, Quaternion rotation)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        var source = original as GameObject ?? (original as Component)?.gameObject;
        if (source == null)
        {
            var copy = (Object)original.MemberwiseClone();
            copy.id = ++nextId;
            copy.name = original.name + "(Clone)";
            copy.OnCloned();
            return copy;
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var root = CopyTree(source, map);
        foreach (var pair in map.ToList())
            if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
        root.name = source.name + "(Clone)";
        if (position.HasValue)
        {
            root.transform.position = position.Value;
            root.transform.rotation = rotation;
        }
        EngineHost.RefreshTree(root);
        return original is GameObject ? root : (Object)map[original];
    }

    // New objects and components of the same types, with the same children; fields come later.
    static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
    {
        var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
        go.activeSelfField = src.activeSelf;
        map[src] = go;
        map[src.transform] = go.transform;
        foreach (var c in src.components)
        {
            if (c is Transform) continue;
            var copy = (Component)Activator.CreateInstance(c.GetType(), true);
            copy.owner = go;
            go.components.Add(copy);
            map[c] = copy;
        }
        foreach (var child in src.transform.children)
            CopyTree(child.gameObject, map).transform.Attach((Transform)map[src.transform]);
        return go;
    }

    // Copies every instance field below Component (the engine's own [NonSerialized] state excepted).
    static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
    {
        for (var t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) continue;
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        dst.OnCloned();
    }

    static readonly Dictionary<Type, FieldInfo[]> structRefFields = new Dictionary<Type, FieldInfo[]>();

    // In-hierarchy objects become their copies; arrays and lists are copied; delegates are not
    // copied (as in Unity); anything else is shared.
    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null) return null;
        if (map.TryGetValue(v, out var mapped)) return mapped;
        if (v is Delegate) return null;
        var t = v.GetType();
        if (v is Array a)
        {
            if (t.GetArrayRank() != 1) return a.Clone();
            var b = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
            return b;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(t);
            foreach (var e in (IList)v) list.Add(Remap(e, map));
            return list;
        }
        if (t.IsValueType && !t.IsPrimitive && !t.IsEnum)
        {
            // structs holding references (e.g. a bundle of components) get them remapped
            if (!structRefFields.TryGetValue(t, out var fields))
                structRefFields[t] = fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.FieldType.IsValueType).ToArray();
            foreach (var f in fields) f.SetValue(v, Remap(f.GetValue(v), map));
        }
        return v;
    }
}
