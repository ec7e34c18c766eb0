using System.Collections;
using System.Collections.Generic;

// The cloud transition between scenes: it covers the screen, closes the windows of action_close_list,
// downloads the new scene's assets, runs action_list and opens again when those actions have ended.
public class CloudCtl : WindowBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        Hashtable action_param = hash_param["action_param"] as Hashtable;
        if (action_param != null)
        {
            // the lists as the View reads them, also when they came as JSON lists
            Hashtable typed_param = new Hashtable(action_param);
            SetTypedList<string>(typed_param, "action_list");
            SetTypedList<string>(typed_param, "action_close_list");
            SetTypedList<Hashtable>(typed_param, "action_param_list");
            AddParam(hash_param, "action_param", typed_param);
        }
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    // a list as the View casts it (List<T>), also when it came as a JSON list
    private static void SetTypedList<T>(Hashtable param, string key) where T : class
    {
        IList list = param[key] as IList;
        if (list == null || list is List<T>)
            return;
        List<T> typed_list = new List<T>();
        foreach (object item in list)
            typed_list.Add(item as T);
        param[key] = typed_list;
    }
}
