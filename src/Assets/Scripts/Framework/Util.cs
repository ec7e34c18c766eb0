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

    public const int NAME_MAX_LEN = 16;

    // a name the player typed: at least min_len and at most NAME_MAX_LEN letters, digits,
    // spaces or underscores
    public static EnumErrType CheckInputName(string name, int min_len)
    {
        if (string.IsNullOrEmpty(name))
            return EnumErrType.empty;
        if (name.Length < min_len)
            return EnumErrType.too_short;
        if (name.Length > NAME_MAX_LEN)
            return EnumErrType.too_long;
        foreach (char c in name)
        {
            if (!char.IsLetterOrDigit(c) && c != ' ' && c != '_')
                return EnumErrType.invalid_char;
        }
        return EnumErrType.none;
    }

    public static void SetActive(Transform trans, bool active)
    {
        if (trans != null)
            trans.gameObject.SetActive(active);
    }
}
