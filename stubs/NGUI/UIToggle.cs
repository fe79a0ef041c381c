// Stand-in for NGUI (not available here): UIToggle, a check box that may belong to a group of which one is on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    /// <summary>
    /// The toggle whose onChange handlers are running.
    /// </summary>
    public static UIToggle current;

    static List<UIToggle> list = new List<UIToggle>();

    public int group = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mValue;
    bool mStarted;

    public bool value
    {
        get { return mValue; }
        set { Set(value, true); }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    public void Set(bool state, bool notify)
    {
        if (mValue == state)
            return;

        // Before it starts a toggle only keeps its state; Start tells the handlers.
        if (!mStarted)
        {
            mValue = state;
            return;
        }

        // Turning one on turns off the others of its group.
        if (state && group != 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                UIToggle other = list[i];
                if (other != this && other.group == group && other.mValue)
                    other.Set(false, notify);
            }
        }

        mValue = state;

        if (notify)
            Notify();
    }

    // As NGUI does when a toggle starts: the one that starts on tells its handlers.
    void Start()
    {
        mStarted = true;
        if (mValue)
            Notify();
    }

    void Notify()
    {
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }
}
