// The start: small helpers for building scene objects in code (what a scene file would hold).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // A new object under parent (or a root object when parent is null).
    public static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            Reparent(go.transform, parent);
        return go;
    }

    // Moves t under parent keeping its local position.
    public static void Reparent(Transform t, Transform parent)
    {
        Vector3 local = t.localPosition;
        t.parent = parent;
        t.localPosition = local;
    }

    // The direct children of t, in order (inactive ones included).
    public static List<Transform> Children(Transform t)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform c in t)
            children.Add(c);
        return children;
    }

    // The scripts on the object itself.
    public static List<MonoBehaviour> Scripts(GameObject go)
    {
        return new List<MonoBehaviour>(go.GetComponents<MonoBehaviour>());
    }

    // Every T on the active objects of the loaded scenes.
    public static List<T> All<T>()
    {
        List<T> found = new List<T>();
        foreach (GameObject root in EngineHost.RootObjects)
            found.AddRange(root.GetComponentsInChildren<T>(false));
        return found;
    }

    public static GameObject Child(Component parent, string name)
    {
        return Child(parent.transform, name);
    }

    public static T Child<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    public static T Child<T>(Component parent, string name) where T : Component
    {
        return Child<T>(parent.transform, name);
    }

    static FieldInfo Field(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f != null)
                return f;
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    public static object Get(object target, string field)
    {
        return Field(target, field).GetValue(target);
    }

    // Points a field at value. The blank child the engine made for the field, if any, goes.
    public static void Set(object target, string field, object value)
    {
        FieldInfo f = Field(target, field);
        object old = f.GetValue(target);
        f.SetValue(target, value);

        GameObject blank = old is Component ? ((Component)old).gameObject : old as GameObject;
        Component owner = target as Component;
        if (blank != null && owner != null && blank.name == field && blank.transform.parent == owner.transform
            && !ReferenceEquals(blank, value) && !(value is Component && ((Component)value).gameObject == blank))
        {
            UnityEngine.Object.DestroyImmediate(blank);
        }
    }

    // An array or list field filled with count new objects named field_0.. under parent, each with a T.
    public static T[] Items<T>(object target, string field, int count, Transform parent) where T : Component
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
            items[i] = Child<T>(parent, field + "_" + i);

        FieldInfo f = Field(target, field);
        if (f.FieldType.IsArray)
            f.SetValue(target, items);
        else
        {
            System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
            foreach (T item in items)
                list.Add(item);
            f.SetValue(target, list);
        }
        return items;
    }

    // A [Serializable] plain field (a group of widgets): an object named after the field under parent,
    // holding one child per component field; a GameObject field is the group's object itself.
    public static GameObject Group(object target, string field, Transform parent)
    {
        FieldInfo f = Field(target, field);
        object group = Activator.CreateInstance(f.FieldType);
        GameObject holder = Child(parent, field);
        foreach (FieldInfo member in f.FieldType.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (member.FieldType == typeof(GameObject))
                member.SetValue(group, holder);
            else if (typeof(Component).IsAssignableFrom(member.FieldType))
                member.SetValue(group, Child(holder.transform, member.Name).AddComponent(member.FieldType));
        }
        f.SetValue(target, group);
        return holder;
    }

    // The cell a reuse grid copies its rows from: an inactive child of the grid.
    public static T CellTemplate<T>(UIReuseGrid grid) where T : UIReuseScrollViewCell
    {
        GameObject go = Child(grid, typeof(T).Name);
        T cell = go.AddComponent<T>();
        go.SetActive(false);
        grid.CellTemplate = cell;
        return cell;
    }

    // Moves the objects of the named fields of target under the object of the field parentField.
    public static void Nest(Component target, string parentField, params string[] fields)
    {
        Transform parent = ObjectOf(Get(target, parentField)).transform;
        foreach (string field in fields)
            Reparent(ObjectOf(Get(target, field)).transform, parent);
    }

    static GameObject ObjectOf(object value)
    {
        return value is Component ? ((Component)value).gameObject : (GameObject)value;
    }
}
