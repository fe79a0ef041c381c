// Stand-in for NGUI (not available here): UITweener and the tweens a scene puts on windows and buttons.
// A tween that is played reaches its end on its next Update: it applies the end value (the start
// value when played in reverse) and then calls its finished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// The tween whose finished delegates are running.
    /// </summary>
    public static UITweener current;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    bool mForward = true;
    bool mPlaying;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        mForward = forward;
        mPlaying = true;
    }

    /// <summary>
    /// Puts the tween back at the start of its current direction.
    /// </summary>
    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected void Update()
    {
        if (!mPlaying)
            return;

        mPlaying = false;
        mFactor = mForward ? 1f : 0f;
        Sample(mFactor, true);

        UITweener previous = current;
        current = this;
        EventDelegate.Execute(onFinished);
        current = previous;
    }
}

/// <summary>
/// Fades the widget (or else the panel) on its object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float value = from + (to - from) * factor;

        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = value;
            return;
        }

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
            panel.alpha = value;
    }
}

/// <summary>
/// Moves its object between two local positions.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}
