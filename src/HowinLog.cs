using UnityEngine;

// Tagged debug log: Log lines show only while the log is switched on (code "_HowinLog"); errors always show.
public static class HowinLog
{
    static bool isOpen;

    public static void Open()
    {
        isOpen = !isOpen;
        Debug.Log("HowinLog " + (isOpen ? "on" : "off"));
    }

    public static void Log(params object[] args)
    {
        if (isOpen)
            Debug.Log(Join(args));
    }

    public static void Error(params object[] args)
    {
        Debug.LogError(Join(args));
    }

    static string Join(object[] args)
    {
        if (args == null)
            return "null";
        string[] parts = new string[args.Length];
        for (int i = 0; i < args.Length; i++)
            parts[i] = args[i] == null ? "null" : args[i].ToString();
        return string.Join(" ", parts);
    }
}
