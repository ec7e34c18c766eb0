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

    // "[a][b]" for the parameters a, b
    public static string AddParamList(List<object> param_list)
    {
        string name = string.Empty;
        for (int i = 0; i < param_list.Count; i++)
            name += AddParam(param_list[i]);
        return name;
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

    // 1234567 with the unit level MILLION -> "1.23M"; a value below the unit stays whole: "1,234"
    public static string LongValueToString(long value, ValueToChinese.CHINESE_UNIT_LEVEL unit_level)
    {
        long unit = 1;
        for (int i = 0; i < (int)unit_level; i++)
            unit *= 10;
        if (System.Math.Abs(value) < unit)
            return LongValueToCommaString(value);
        return ((double)value / unit).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + ValueToChinese.GetUnitName(unit_level);
    }

    // "1,234" -> 1234; a text that is not a number is 0
    public static long CommaStringToLongValue(string value)
    {
        long result;
        long.TryParse((value ?? string.Empty).Replace(",", string.Empty).Trim(), out result);
        return result;
    }

    // 93784 -> "1d 02:03:04"; under a day "02:03:04"
    public static string SecToDHMS(long sec)
    {
        if (sec < 0)
            sec = 0;
        string hms = SecToHMS(sec % 86400);
        return sec >= 86400 ? (sec / 86400) + "d " + hms : hms;
    }

    // 3724 -> "01:02:04" (the hours are not cut at a day)
    public static string SecToHMS(long sec)
    {
        if (sec < 0)
            sec = 0;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", sec / 3600, sec / 60 % 60, sec % 60);
    }

    // a unix time as the date and time of day (UTC): "2026-12-10 19:25:09"
    public static string SecToYMDHMS(long unix_time)
    {
        return System.DateTimeOffset.FromUnixTimeSeconds(unix_time).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }

    // 3724 -> "1h 2m 4s": the parts that are not 0, days first
    public static string SecToString(long sec)
    {
        if (sec <= 0)
            return "0s";
        string text = string.Empty;
        long[] units = new long[] { 86400, 3600, 60, 1 };
        string[] names = new string[] { "d", "h", "m", "s" };
        for (int i = 0; i < units.Length; i++)
        {
            if (sec >= units[i])
            {
                text += (text.Length > 0 ? " " : string.Empty) + (sec / units[i]) + names[i];
                sec %= units[i];
            }
        }
        return text;
    }

    public static bool IsIpad()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer && SystemInfo.deviceModel.StartsWith("iPad");
    }

    public static string GetPlatform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer: return "ios";
            case RuntimePlatform.Android: return "android";
            default: return Application.platform.ToString().ToLowerInvariant();
        }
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
        return root.name == name ? root : UITransform.FindDeep(root, name);
    }

    // every descendant of root (root itself too) named name, inactive ones too
    public static List<Transform> GetAllTrans(Transform root, string name)
    {
        List<Transform> trans_list = new List<Transform>();
        if (root == null)
            return trans_list;
        if (root.name == name)
            trans_list.Add(root);
        for (int i = 0; i < root.childCount; i++)
            trans_list.AddRange(GetAllTrans(root.GetChild(i), name));
        return trans_list;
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

    // puts the object and all below it on the layer
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
            SetLayer(go.transform.GetChild(i).gameObject, layer);
    }
}
