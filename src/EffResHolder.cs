using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes effect objects from their prefabs under Resources, loading each prefab once. Each effect
/// is destroyed after EffectLifeTime seconds, and no new one is made while LimitCount are alive.
/// </summary>
public class EffResHolder
{
    public float EffectLifeTime = 1f;

    private int limitCount = int.MaxValue;
    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private List<GameObject> effects = new List<GameObject>();

    public void SetLimitCount(int count)
    {
        limitCount = count;
    }

    public void CreateEffect(string path, Vector3 position)
    {
        GameObject effect = Create(path);
        if (effect != null)
        {
            effect.transform.position = position;
        }
    }

    public void CreateEffect(string path, Transform parent)
    {
        CreateEffect(path, parent, Vector3.zero);
    }

    public void CreateEffect(string path, Transform parent, Vector3 localPosition)
    {
        GameObject effect = Create(path);
        if (effect != null)
        {
            effect.transform.parent = parent;
            effect.transform.localPosition = localPosition;
        }
    }

    private GameObject Create(string path)
    {
        // Destroyed effects compare equal to null and are dropped from the count.
        effects.RemoveAll(e => e == null);
        if (effects.Count >= limitCount)
        {
            return null;
        }

        GameObject prefab;
        if (!prefabs.TryGetValue(path, out prefab) || prefab == null)
        {
            prefab = Resources.Load(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogWarningFormat("no effect {0}", path);
                return null;
            }
            prefabs[path] = prefab;
        }

        GameObject effect = Object.Instantiate(prefab);
        effects.Add(effect);
        Object.Destroy(effect, EffectLifeTime);
        return effect;
    }
}
