using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by id from Resources/Language/Language: Chinese for a Chinese system, else English.
/// </summary>
public class LanguageManager : SingletonMono<LanguageManager>
{
    Dictionary<string, string> alltext;

    public string GetTextById(string id)
    {
        if (alltext == null)
        {
            alltext = new Dictionary<string, string>();
            // Each line is id, Chinese and English, separated by tabs.
            int column = AppConst.CurLanguage.ToString().Contains("Chinese") ? 1 : 2;
            TextAsset asset = Resources.Load<TextAsset>("Language/Language");
            foreach (string line in asset.text.Split('\n'))
            {
                string[] cells = line.TrimEnd('\r').Split('\t');
                if (cells.Length > column)
                {
                    alltext[cells[0]] = cells[column];
                }
            }
        }
        string text;
        alltext.TryGetValue(id, out text);
        return text ?? string.Empty;
    }
}
