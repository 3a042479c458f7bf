// Stand-in for NGUI's Localization and UILocalize: a key table read from Resources "Localization" (CSV: KEY,English,Spanish... then one row per key); not NGUI's code.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] mLanguages;
    static Dictionary<string, string[]> mTable;
    static string mLanguage;

    static void Load()
    {
        if (mTable != null) return;
        TextAsset ta = Resources.Load("Localization") as TextAsset;
        if (ta == null) return;
        List<List<string>> rows = ParseCsv(ta.text);
        if (rows.Count == 0) return;
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        mTable = new Dictionary<string, string[]>();
        for (int i = 1; i < rows.Count; i++)
            if (rows[i].Count > 1 && rows[i][0].Length > 0)
                mTable[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
    }

    // The current language name, e.g. "English"; the table's first language until one is set.
    public static string language
    {
        get { Load(); return mLanguage ?? (mLanguages != null && mLanguages.Length > 0 ? mLanguages[0] : "English"); }
        set
        {
            if (mLanguage == value) return;
            mLanguage = value;
            UILocalize.LocalizeAll();
        }
    }

    // The text for key in the current language (the first language when that one has none); the key itself when missing.
    public static string Get(string key)
    {
        Load();
        string[] row;
        if (key == null || mTable == null || !mTable.TryGetValue(key, out row)) return key;
        int i = System.Array.IndexOf(mLanguages, language);
        if (i >= 0 && i < row.Length && row[i].Length > 0) return row[i];
        return row.Length > 0 && row[0].Length > 0 ? row[0] : key;
    }

    // Comma-separated rows; a field in double quotes may hold commas, line breaks and "" for a quote.
    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else if (ch == '"') quoted = false;
                else field.Append(ch);
            }
            else if (ch == '"') quoted = true;
            else if (ch == ',') { row.Add(field.ToString()); field.Clear(); }
            else if (ch == '\n' || ch == '\r')
            {
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(field.ToString()); field.Clear();
                if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                row = new List<string>();
            }
            else field.Append(ch);
        }
        row.Add(field.ToString());
        if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
        return rows;
    }
}

// Sets the UILabel on its object to Localization.Get(key) when enabled, when key is set and when the language changes.
public class UILocalize : MonoBehaviour
{
    static readonly List<UILocalize> live = new List<UILocalize>();

    [SerializeField] string mKey;
    public string key
    {
        get { return mKey; }
        set { mKey = value; if (Active) Apply(); }
    }

    bool Active { get { return this != null && enabled && gameObject.activeInHierarchy; } }

    void OnEnable() { if (!live.Contains(this)) live.Add(this); Apply(); }
    void OnDisable() { live.Remove(this); }

    void Apply()
    {
        if (string.IsNullOrEmpty(mKey)) return;
        UILabel label = GetComponent<UILabel>();
        if (label != null) label.text = Localization.Get(mKey);
    }

    internal static void LocalizeAll()
    {
        live.RemoveAll(l => l == null);
        foreach (UILocalize l in live.ToArray())
            if (l.Active) l.Apply();
    }
}
