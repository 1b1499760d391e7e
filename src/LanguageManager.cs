using System.Collections.Generic;
using UnityEngine;

// Shown texts by key, read once from Resources Config/Language (key<TAB>text lines, '#' comments, "\n" a line break).
// An unknown key comes back as itself.
public static class LanguageManager
{
    static Dictionary<string, string> texts;

    public static string GetString(string key)
    {
        if (texts == null)
            Load();
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }

    static void Load()
    {
        texts = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>("Config/Language");
        if (asset == null)
        {
            Debug.LogError("LanguageManager: Config/Language not found");
            return;
        }
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            int tab = line.IndexOf('\t');
            if (line.StartsWith("#") || tab <= 0)
                continue;
            texts[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
        }
    }
}
