using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The windows of the game: each is made from its prefab the first time its plugin gets a
// message, with its Ctl and View on it, and kept until it is removed.
public class WindowManager
{
    /// <summary>
    /// DeclaredOnly makes each step of FindAction see only that type's own methods, so the walk up
    /// BaseType decides which override wins; NonPublic lets private action methods be found too.
    /// </summary>
    private const BindingFlags ACTION_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // what a copy of a window's prefab carries after its name until it is renamed
    public const string WINDOW_END = "(Clone)";

    // the key under which a running action's name travels in its parameters
    public const string ACTION_KEY = "__action";

    private static Dictionary<string, WindowBaseCtl> s_windows = new Dictionary<string, WindowBaseCtl>();
    private static GameObject s_ui_root;

    public static GameObject GetUIRoot()
    {
        // The root is made once, on first use. Its UICamera also runs every action coroutine
        // (RunAction), and the click handler is hooked up here with it.
        if (s_ui_root == null)
        {
            s_ui_root = new GameObject("UIRoot");
            s_ui_root.AddComponent<UICamera>();
            UICamera.onClick = OnClick;
        }
        return s_ui_root;
    }

    // a click on object N of window P: P:action_N, or P:action__d_N for a list item named
    // "[param]N" (one "_d_" a parameter: "[a][b]N" is P:action__d__d_N); with the button, and
    // the text of the window's input where it has one
    private static void OnClick(GameObject go)
    {
        Transform window = go.transform;
        // Climbs to the direct child of the UI root: that object is the window, named after its
        // plugin. A click that reaches the top of the scene instead belongs to no window and is
        // dropped.
        while (window.parent != null && window.parent != s_ui_root.transform)
            window = window.parent;
        if (window.parent == null)
            return;

        string name = go.name;
        string plain_name = Util.GetNameWithoutParam(name);
        string action = "action_";
        for (int i = 0; i < Util.GetParamList(name).Count; i++)
            action += "_d_";
        action += plain_name;
        Hashtable hash = new Hashtable();
        hash.Add("button", go.transform);
        // Only the first UIInput found under the window is read.
        UIInput input = window.GetComponentInChildren<UIInput>();
        if (input != null)
            hash.Add("label", input.value);
        MsgManager.Broadcast(MsgHelper.Action(window.name, action), hash);
    }

    public static WindowBaseCtl GetWindow(string name)
    {
        WindowBaseCtl ctl;
        s_windows.TryGetValue(name, out ctl);
        return ctl;
    }

    public static bool GetActive(string name)
    {
        WindowBaseCtl ctl = GetWindow(name);
        return ctl != null && ctl.gameObject.activeSelf;
    }

    public static bool GetIapPromoteActive()
    {
        return GetActive("IapPromote");
    }

    public static void RemoveWindow(string name)
    {
        WindowBaseCtl ctl = GetWindow(name);
        if (ctl == null)
            return;
        s_windows.Remove(name);
        // Unity destroys the object at the end of the frame, but the entry leaves s_windows now,
        // so GetWindow returns null at once.
        UnityEngine.Object.Destroy(ctl.gameObject);
    }

    public static void RemoveAllWindow()
    {
        // The keys are copied first, since RemoveWindow changes the dictionary the loop would
        // otherwise be running over.
        foreach (string name in new List<string>(s_windows.Keys))
            RemoveWindow(name);
    }

    // the action method of a Ctl, the most derived one first
    private static MethodInfo FindAction(Type type, string action)
    {
        // Stops at MonoBehaviour, so Unity's own types are never searched.
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // Only a method taking one Hashtable and returning an IEnumerator counts; a same-named
            // method with another signature or return type is passed over, and the search goes on
            // in the base type.
            MethodInfo m = t.GetMethod(action, ACTION_FLAGS, null, new Type[] { typeof(Hashtable) }, null);
            if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                return m;
        }
        return null;
    }

    private static WindowBaseCtl CreateWindow(GamePlugin.PluginInfo info)
    {
        GameObject prefab = ResourceManager.Load("Prefabs/Windows/" + info.m_name) as GameObject;
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        // The name loses WINDOW_END, because OnClick broadcasts under the window's name, which has
        // to equal the plugin name.
        go.name = info.m_name;
        // Kept inactive, so GetActive reports false until the window is shown.
        go.SetActive(false);
        go.transform.SetParent(GetUIRoot().transform, false);

        WindowBaseCtl ctl = (WindowBaseCtl)go.AddComponent(info.m_ctl);
        ctl.m_cur_plugin = info.m_name;
        if (info.m_view != null)
        {
            WindowBaseView view = (WindowBaseView)go.AddComponent(info.m_view);
            view.m_trans = go.transform;
            view.m_ui_container = new UIContainer(go.transform);
            view.m_cur_plugin = info.m_name;
            ctl.m_view = view;
        }
        // Registered under the plugin name, so the next RunAction finds this window and does not
        // make another.
        s_windows[info.m_name] = ctl;
        return ctl;
    }

    private static IEnumerator CallAction(WindowBaseCtl ctl, MethodInfo method, string action, Hashtable hash)
    {
        hash[ACTION_KEY] = action;
        IEnumerator routine = null;
        try
        {
            // Invoke wraps an exception thrown by the action in TargetInvocationException. It is
            // logged and routine stays null, so ActionRoutine still goes on and broadcasts ":end".
            // Only the call is covered here, not the running of the returned routine.
            routine = (IEnumerator)method.Invoke(ctl, new object[] { hash });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
        return routine;
    }

    private static IEnumerator ActionRoutine(WindowBaseCtl ctl, bool is_new, MethodInfo method, string action, string msg, Hashtable hash)
    {
        // A new window runs action_init to its end before the action itself.
        if (is_new)
        {
            MethodInfo init = FindAction(ctl.GetType(), "action_init");
            // action_init gets its own copy of the hash, so what it writes, its ACTION_KEY among
            // others, does not reach the action's hash.
            IEnumerator init_routine = CallAction(ctl, init, "action_init", new Hashtable(hash));
            if (init_routine != null)
                yield return init_routine;
        }
        IEnumerator routine = CallAction(ctl, method, action, hash);
        if (routine != null)
            yield return routine;
        // ":end" goes out after the action's routine finishes, also when the action threw, with
        // the plugin name added under "plugin".
        hash["plugin"] = ctl.m_cur_plugin;
        MsgManager.Broadcast(msg + ":end", hash);
    }

    // runs plugin's action_x for msg; null when the plugin or its Ctl's action does not exist
    public static Coroutine RunAction(string plugin, string action, string msg, Hashtable hash)
    {
        GamePlugin.PluginInfo info = GamePlugin.GetPlugin(plugin);
        // Only names starting with "action_" are run; any other name returns null.
        if (info == null || !action.StartsWith("action_"))
            return null;
        MethodInfo method = FindAction(info.m_ctl, action);
        if (method == null)
            return null;

        // The window is made only after the action is found, so an unknown action makes no window.
        WindowBaseCtl ctl = GetWindow(plugin);
        bool is_new = ctl == null;
        if (is_new)
            ctl = CreateWindow(info);
        // The caller's hash is copied, so ACTION_KEY and "plugin" are never written into it. The
        // coroutine belongs to the UI root's UICamera, not to the window.
        return GetUIRoot().GetComponent<UICamera>().StartCoroutine(ActionRoutine(ctl, is_new, method, action, msg, new Hashtable(hash)));
    }
}
