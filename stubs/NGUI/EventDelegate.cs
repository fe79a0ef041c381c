// Stand-in for NGUI (not available here): EventDelegate, a callback kept in the lists of widgets and tweens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
            mCallback();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;

        for (int i = 0; i < list.Count; i++)
            list[i].Execute();
    }
}
