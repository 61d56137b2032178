// Stand-in for Unity's Application and Debug (no Unity on this machine): a desktop player that is
// not the editor; the log goes to the console.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        /// <summary>A writable folder, created if missing: $PERSISTENT_DATA_PATH, else soda-player in the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "soda-player");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Debug
    {
        /// <summary>False unless set: the game's debug-only paths stay off.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }
}
