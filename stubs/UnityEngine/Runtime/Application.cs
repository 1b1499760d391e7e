// Stands in for UnityEngine.Application: paths, platform and quitting, for a desktop player.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, which builds this path from the company and product names, this
                // path comes from GAME_DATA_DIR or from .gamedata in the user's home.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gamedata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => dataPath;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Engine.Quit(); quitting = true; }
        internal static bool quitting;
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
