/*
 * GetInt and GetUInt read the value through GetString as text and then parse it, so a boxed number
 * and a numeric string both read. Text that does not parse falls back to parsing the default,
 * which must itself be numeric or Parse throws.
 */
using System.Collections;

// Typed reads and writes of record Hashtables; a missing or empty value reads as the given default text.
public static class HashTableUtils
{
    public static string GetString(Hashtable table, string key, string def)
    {
        if (table == null || !table.ContainsKey(key) || table[key] == null)
            return def;
        return table[key].ToString();
    }

    public static int GetInt(Hashtable table, string key, string def)
    {
        int v;
        return int.TryParse(GetString(table, key, def), out v) ? v : int.Parse(def);
    }

    public static uint GetUInt(Hashtable table, string key, string def)
    {
        uint v;
        return uint.TryParse(GetString(table, key, def), out v) ? v : uint.Parse(def);
    }

    public static void SetInt(Hashtable table, string key, int value)
    {
        table[key] = value;
    }

    public static void SetUInt(Hashtable table, string key, uint value)
    {
        table[key] = value;
    }

    public static void AddInt(Hashtable table, string key, int add)
    {
        // A missing key reads as 0, so adding 5 stores 5; a stored "3" becomes the int 8.
        table[key] = GetInt(table, key, "0") + add;
    }
}
