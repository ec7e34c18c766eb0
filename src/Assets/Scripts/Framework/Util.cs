using System.Collections.Generic;
using UnityEngine;

public class Util
{
    // the marker between a list item's parameters and its name: "3_d_7_d_item"
    public const string PARAM_SPLIT = "_d_";

    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string AddParam(object param)
    {
        return param + PARAM_SPLIT;
    }

    public static List<string> GetParamList(string name)
    {
        List<string> list = new List<string>(name.Split(new string[] { PARAM_SPLIT }, System.StringSplitOptions.None));
        list.RemoveAt(list.Count - 1);
        return list;
    }

    public static void SetActive(Transform trans, bool active)
    {
        if (trans != null)
            trans.gameObject.SetActive(active);
    }
}
