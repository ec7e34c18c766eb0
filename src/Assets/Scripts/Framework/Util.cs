using System.Collections.Generic;
using UnityEngine;

public class Util
{
    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    // a list item's name carries its parameters before its name: "[3][7]item"
    public static string AddParam(object param)
    {
        return "[" + param + "]";
    }

    public static List<string> GetParamList(string name)
    {
        List<string> list = new List<string>();
        int pos = 0;
        while (pos < name.Length && name[pos] == '[')
        {
            int end = name.IndexOf(']', pos);
            if (end < 0)
                break;
            list.Add(name.Substring(pos + 1, end - pos - 1));
            pos = end + 1;
        }
        return list;
    }

    // "[3][7]item" -> "item"
    public static string GetNameWithoutParam(string name)
    {
        int end = 0;
        while (end < name.Length && name[end] == '[' && name.IndexOf(']', end) > 0)
            end = name.IndexOf(']', end) + 1;
        return name.Substring(end);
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

    // 1234567 -> "1,234,567"
    public static string LongValueToCommaString(long value)
    {
        return value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }

    // whole days in a number of seconds
    public static int SecToDayTime(long sec)
    {
        return sec <= 0 ? 0 : (int)(sec / 86400);
    }

    public static void SetActive(Transform trans, bool active)
    {
        if (trans != null)
            trans.gameObject.SetActive(active);
    }

    // the first descendant of root (root itself too) named name; null when there is none
    public static Transform GetTrans(Transform root, string name)
    {
        if (root == null)
            return null;
        if (root.name == name)
            return root;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform found = GetTrans(root.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    // the camera that draws trans: the nearest one above it (a list's own camera), else the UI's
    public static Camera FindListCamera(Transform trans)
    {
        for (Transform cur = trans; cur != null; cur = cur.parent)
        {
            Camera[] cameras = cur.gameObject.GetComponents<Camera>();
            if (cameras.Length > 0)
                return cameras[0];
        }
        return UICameraManeger.GetInstance().GetUICamera();
    }
}
