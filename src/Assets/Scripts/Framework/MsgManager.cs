using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Messages "Plugin:action_x". Broadcast runs the listeners of a message, forwards it where asked,
// and for a registered plugin runs its Ctl's action (the window made on first use); what it
// returns can be yielded on. When an action ends, message + ":end" is broadcast.
public class MsgManager
{
    private static Dictionary<string, List<Delegate>> s_listeners = new Dictionary<string, List<Delegate>>();
    private static Dictionary<string, List<KeyValuePair<string, bool>>> s_forwards = new Dictionary<string, List<KeyValuePair<string, bool>>>();

    private static void Add(string msg, Delegate callback)
    {
        List<Delegate> list;
        if (!s_listeners.TryGetValue(msg, out list))
        {
            list = new List<Delegate>();
            s_listeners.Add(msg, list);
        }
        if (!list.Contains(callback))
            list.Add(callback);
    }

    public static void AddListener(string msg, Callback callback)
    {
        Add(msg, callback);
    }

    public static void AddListener(string msg, Callback<Hashtable> callback)
    {
        Add(msg, callback);
    }

    // forwards msg to other_msg with the same parameters; once: only the next time
    public static void AddListener(string msg, string other_msg, bool once)
    {
        List<KeyValuePair<string, bool>> list;
        if (!s_forwards.TryGetValue(msg, out list))
        {
            list = new List<KeyValuePair<string, bool>>();
            s_forwards.Add(msg, list);
        }
        if (!list.Exists(f => f.Key == other_msg))
            list.Add(new KeyValuePair<string, bool>(other_msg, once));
    }

    // forwards msg to other_msg every time
    public static void AddListener(string msg, string other_msg)
    {
        AddListener(msg, other_msg, false);
    }

    public static void RemoveListener(string msg, Callback<Hashtable> callback)
    {
        List<Delegate> list;
        if (s_listeners.TryGetValue(msg, out list))
            list.Remove(callback);
    }

    public static Coroutine Broadcast(string msg, Hashtable hash)
    {
        if (hash == null)
            hash = new Hashtable();

        List<Delegate> list;
        if (s_listeners.TryGetValue(msg, out list))
        {
            foreach (Delegate callback in list.ToArray())
            {
                try
                {
                    if (callback is Callback)
                        ((Callback)callback)();
                    else
                        ((Callback<Hashtable>)callback)(hash);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        List<KeyValuePair<string, bool>> forwards;
        if (s_forwards.TryGetValue(msg, out forwards))
        {
            foreach (KeyValuePair<string, bool> forward in forwards.ToArray())
            {
                if (forward.Value)
                    forwards.Remove(forward);
                Broadcast(forward.Key, hash);
            }
        }

        int split = msg.IndexOf(':');
        if (split <= 0 || msg.IndexOf(':', split + 1) >= 0)
            return null;
        return WindowManager.RunAction(msg.Substring(0, split), msg.Substring(split + 1), msg, hash);
    }
}
