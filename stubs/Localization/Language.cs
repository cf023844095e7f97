// Stand-in for the localisation asset (spreadsheet-based translations): Language gives back each key, since no strings are shipped.
using UnityEngine;

public enum LanguageCode
{
    EN,
    EN_US,
    ES,
    DE,
    PT,
    RU,
    IT,
    FR,
    ZH,
    ZH_TW
}

public static class Language
{
    /// <summary>Selects the language; true when it could be loaded (always, as every lookup gives its key).</summary>
    public static bool SwitchLanguage(LanguageCode code)
    {
        Debug.Log("Language: switched to " + code);
        return true;
    }

    /// <summary>The text for a key: with no translations shipped, the key itself.</summary>
    public static string Get(string key)
    {
        return key;
    }

    /// <summary>The text for a key of a sheet: with no translations shipped, the key itself.</summary>
    public static string Get(string key, string sheetTitle)
    {
        return key;
    }
}
