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
            SetStringList(typed_param, "action_list");
            SetStringList(typed_param, "action_close_list");
            SetHashtableList(typed_param, "action_param_list");
            AddParam(hash_param, "action_param", typed_param);
        }
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    private static void SetStringList(Hashtable param, string key)
    {
        IList list = param[key] as IList;
        if (list == null || list is List<string>)
            return;
        List<string> string_list = new List<string>();
        foreach (object item in list)
            string_list.Add(item.ToString());
        param[key] = string_list;
    }

    private static void SetHashtableList(Hashtable param, string key)
    {
        IList list = param[key] as IList;
        if (list == null || list is List<Hashtable>)
            return;
        List<Hashtable> hash_list = new List<Hashtable>();
        foreach (object item in list)
            hash_list.Add(item as Hashtable ?? new Hashtable());
        param[key] = hash_list;
    }
}
