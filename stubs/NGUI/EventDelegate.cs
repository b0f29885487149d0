// Stand-in for NGUI's EventDelegate: a callback kept in the lists of tweens and inputs (onFinished, onChange).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    // Removed from its list once it has run.
    public bool oneShot;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    // Two delegates are the same when they call the same method on the same target.
    public override bool Equals(object obj)
    {
        if (obj is Callback)
        {
            return object.Equals(mCallback, obj);
        }
        EventDelegate other = obj as EventDelegate;
        return other != null && object.Equals(mCallback, other.mCallback);
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : 0;
    }

    // Adds the callback to the list unless it is there already; returns its delegate.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate ed in list)
        {
            if (ed != null && ed.Equals(callback))
            {
                return ed;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        added.oneShot = oneShot;
        list.Add(added);
        return added;
    }

    // Makes the callback the list's only one.
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    // Runs every delegate of the list, in order; the one-shot ones leave it.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate ed in list.ToArray())
        {
            if (ed != null)
            {
                ed.Execute();
                if (ed.oneShot)
                {
                    list.Remove(ed);
                }
            }
        }
    }
}
