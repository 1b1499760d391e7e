// Stands in for the engine's device and platform facts: Screen, SystemInfo, QualitySettings, Handheld, RuntimePlatform.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height { get; set; } = 720;
        public static float dpi => 96f;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = 4096;
    }

    public static class QualitySettings
    {
        static int s_Level = 3;
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => s_Level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        // No movie player here: nothing is shown and the call reports that nothing played.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => false;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }
}
