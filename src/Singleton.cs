/*
 * Lazily creates one shared T on first Get and returns it thereafter.
 */
using UnityEngine;



public class Singleton<T> where T : class, new()
{
    static private T instance = null;
    protected Singleton() { }

    static public T Get()
    {
        if (instance == null)
            instance = new T();

        return instance;
    }
}
