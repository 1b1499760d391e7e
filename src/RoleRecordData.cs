/*
 * Tables loads lazily from one PlayerPrefs string and loads again when the persistent data path
 * changes. GetTable hands out the live Hashtables, so callers edit them in place and then call
 * Save to write the whole set back. Encode and Decode use a recursive text format that keeps each
 * scalar's type, so ints, longs, floats and bools come back as the same CLR types. ClearData swaps
 * in empty new-role tables and saves at once.
 */
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

// The local role save: named tables of nested Hashtables, kept (with their value types) in PlayerPrefs.
public static class RoleRecordData
{
    const string PrefKey = "RoleRecordData";
    static readonly string[] NewRoleTables = { LocalRecordKey.Prop, LocalRecordKey.Equip, LocalRecordKey.Dress, LocalRecordKey.Pet,
        LocalRecordKey.PetTeam, LocalRecordKey.PetPiece, LocalRecordKey.LevelInfo, LocalRecordKey.ItemPackage };
    static Hashtable tables;
    static string loadedFrom;

    static Hashtable Tables
    {
        get
        {
            if (tables == null || loadedFrom != Application.persistentDataPath)
            {
                loadedFrom = Application.persistentDataPath;
                string saved = PlayerPrefs.GetString(PrefKey, string.Empty);
                int pos = 0;
                // Without a save, a new role starts with an empty table for each NewRoleTables
                // name, held only in memory until the next Save.
                tables = saved.Length > 0 ? (Hashtable)Decode(saved, ref pos) : NewRole();
            }
            return tables;
        }
    }

    static Hashtable NewRole()
    {
        Hashtable role = new Hashtable();
        foreach (string name in NewRoleTables)
            role[name] = new Hashtable();
        return role;
    }

    // null when the role has no such table.
    public static Hashtable GetTable(string key)
    {
        return Tables[key] as Hashtable;
    }

    public static void AddQuickEndData()
    {
        // Replaces any earlier quick-end table with an empty one, and nothing is written until
        // Save.
        Tables[LocalRecordKey.LevelQuickEnd] = new Hashtable();
    }

    public static void Save()
    {
        StringBuilder sb = new StringBuilder();
        Encode(sb, Tables);
        PlayerPrefs.SetString(PrefKey, sb.ToString());
        PlayerPrefs.Save();
    }

    public static void ClearData()
    {
        tables = NewRole();
        Save();
    }

    // A Hashtable is "{" key value ... "}"; a scalar is its type letter, its text (\ escapes) and ";".
    static void Encode(StringBuilder sb, object v)
    {
        Hashtable h = v as Hashtable;
        if (h != null)
        {
            sb.Append('{');
            foreach (DictionaryEntry e in h)
            {
                Encode(sb, e.Key);
                Encode(sb, e.Value);
            }
            sb.Append('}');
            return;
        }
        // The type letters are i int, u uint, l long, U ulong, f float, d double and b bool. Any
        // other value, null included, is saved as a string, so null comes back as an empty string.
        sb.Append(v is int ? 'i' : v is uint ? 'u' : v is long ? 'l' : v is ulong ? 'U' : v is float ? 'f' : v is double ? 'd' : v is bool ? 'b' : 's');
        // Floats and doubles use round-trip format in the invariant culture, so the parsed value
        // equals the saved one on any locale.
        string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture)
            : v is double ? ((double)v).ToString("R", CultureInfo.InvariantCulture) : (v ?? string.Empty).ToString();
        foreach (char c in text)
        {
            // Escaping the four structural characters lets the string a;b}c be saved as sa\;b\}c;
            // and read back intact.
            if (c == '\\' || c == ';' || c == '{' || c == '}')
                sb.Append('\\');
            sb.Append(c);
        }
        sb.Append(';');
    }

    static object Decode(string s, ref int pos)
    {
        char type = s[pos++];
        if (type == '{')
        {
            Hashtable h = new Hashtable();
            // Keys and values are decoded in pairs until the closing brace, which is then skipped.
            while (s[pos] != '}')
            {
                object key = Decode(s, ref pos);
                h[key] = Decode(s, ref pos);
            }
            pos++;
            return h;
        }
        StringBuilder sb = new StringBuilder();
        for (char c = s[pos++]; c != ';'; c = s[pos++])
            sb.Append(c == '\\' ? s[pos++] : c);
        string t = sb.ToString();
        CultureInfo inv = CultureInfo.InvariantCulture;
        switch (type)
        {
            case 'i': return int.Parse(t, inv);
            case 'u': return uint.Parse(t, inv);
            case 'l': return long.Parse(t, inv);
            case 'U': return ulong.Parse(t, inv);
            case 'f': return float.Parse(t, inv);
            case 'd': return double.Parse(t, inv);
            // bool.Parse reads back the True or False text that ToString wrote.
            case 'b': return bool.Parse(t);
            default: return t;
        }
    }
}
