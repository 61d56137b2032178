using System;
using System.Collections.Generic;
using System.IO;

namespace UnoCfg
{
    /// <summary>
    /// The app's settings, read from the file UnoCfg/app.cfg that ships beside the program: one
    /// "key = value" per line; blank lines and lines starting with '#' are skipped.
    /// </summary>
    public class AppClass
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public AppClass()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "UnoCfg", "app.cfg");
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                int equals = line.IndexOf('=');
                if (equals < 0)
                {
                    throw new FormatException(path + ": no '=' in \"" + line + "\"");
                }
                _values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }

        /// <summary>
        /// The value of key, or null when the file does not have it.
        /// </summary>
        public string GetString(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The value of key as "true" or "false"; false when the file does not have it.
        /// </summary>
        public bool GetBool(string key)
        {
            string value = GetString(key);
            return value != null && bool.Parse(value);
        }
    }
}
