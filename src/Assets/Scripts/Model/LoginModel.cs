using UnityEngine;

// The login's language: ConfigType.LANGUAGE holds the index into s_languages.
public class LoginModel
{
    private static string[] s_languages = new string[] { "en", "de", "fr", "es", "ru", "jp", "kr", "cn" };
    private static SystemLanguage[] s_system_languages = new SystemLanguage[]
    {
        SystemLanguage.English, SystemLanguage.German, SystemLanguage.French, SystemLanguage.Spanish,
        SystemLanguage.Russian, SystemLanguage.Japanese, SystemLanguage.Korean, SystemLanguage.Chinese,
    };

    public static int GetLangId(SystemLanguage language)
    {
        if (language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
            language = SystemLanguage.Chinese;
        int id = System.Array.IndexOf(s_system_languages, language);
        return id < 0 ? 0 : id;
    }

    public static string GetCurLanguageString()
    {
        return GetCurLanguageString(ConfigUtil.GetIntField(ConfigType.LANGUAGE));
    }

    public static string GetCurLanguageString(int lan_id)
    {
        return lan_id >= 0 && lan_id < s_languages.Length ? s_languages[lan_id] : s_languages[0];
    }
}
