// Stand-in for LeanTween (not available here): moveLocalY with an ease and a completion callback,
// played over its time by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeOutBack
}

public class LTDescr
{
    public GameObject target;
    public float from;
    public float to;
    public float time;
    public float passed;
    public LeanTweenType ease = LeanTweenType.linear;
    public Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>
    /// Moves the target for one frame; true when the move has ended.
    /// </summary>
    public bool Step(float deltaTime)
    {
        passed += deltaTime;
        float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;

        if (ease == LeanTweenType.easeOutBack)
        {
            float s = 1.70158f;
            float u = t - 1f;
            t = 1f + (s + 1f) * u * u * u + s * u * u;
        }

        Vector3 p = target.transform.localPosition;
        p.y = from + (to - from) * t;
        target.transform.localPosition = p;

        return passed >= time;
    }
}

public static class LeanTween
{
    static LeanTweenRunner runner;

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }

        LTDescr descr = new LTDescr();
        descr.target = gameObject;
        descr.from = gameObject.transform.localPosition.y;
        descr.to = to;
        descr.time = time;
        runner.tweens.Add(descr);
        return descr;
    }
}

/// <summary>
/// Plays the running tweens each frame and calls back those that end.
/// </summary>
public class LeanTweenRunner : MonoBehaviour
{
    public List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        List<LTDescr> playing = new List<LTDescr>(tweens);
        for (int i = 0; i < playing.Count; i++)
        {
            LTDescr descr = playing[i];
            // A tween whose object is gone just ends.
            if (descr.target == null)
            {
                tweens.Remove(descr);
                continue;
            }

            if (descr.Step(Time.deltaTime))
            {
                tweens.Remove(descr);
                if (descr.onComplete != null)
                    descr.onComplete();
            }
        }
    }
}
