// Stand-in for the maker's analytics service (its SDK and server are not available here): nothing
// is sent; each call is recorded in Analytics.Recorded, where a host or test can read it, and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Product
{
    /// <summary>
    /// One analytics call as the game made it.
    /// </summary>
    public class AnalyticsRecord
    {
        /// <summary>
        /// The method called: "Event", "StartLevel", "FailLevel", "FinishLevel", "EventBegin",
        /// "EventEnd", "PageBegin" or "PageEnd".
        /// </summary>
        public string Kind;

        /// <summary>
        /// The event, level or page name (the first argument).
        /// </summary>
        public string Name;

        /// <summary>
        /// The remaining arguments, in order, as given.
        /// </summary>
        public object[] Args;

        public AnalyticsRecord(string kind, string name, object[] args)
        {
            Kind = kind;
            Name = name;
            Args = args;
        }
    }

    public static class Analytics
    {
        /// <summary>
        /// Every call so far, oldest first.
        /// </summary>
        public static readonly List<AnalyticsRecord> Recorded = new List<AnalyticsRecord>();

        public static void Event(string eventName, Dictionary<string, string> attributes)
        {
            Record("Event", eventName, attributes);
        }

        public static void Event(string eventName, string label)
        {
            Record("Event", eventName, label);
        }

        public static void StartLevel(string level)
        {
            Record("StartLevel", level);
        }

        public static void FailLevel(string level)
        {
            Record("FailLevel", level);
        }

        public static void FinishLevel(string level)
        {
            Record("FinishLevel", level);
        }

        public static void EventBegin(string eventName, bool flag, string arg1, string arg2)
        {
            Record("EventBegin", eventName, flag, arg1, arg2);
        }

        public static void EventEnd(string eventName, bool flag, string arg1, string arg2)
        {
            Record("EventEnd", eventName, flag, arg1, arg2);
        }

        public static void PageBegin(string pageName)
        {
            Record("PageBegin", pageName);
        }

        public static void PageEnd(string pageName)
        {
            Record("PageEnd", pageName);
        }

        private static void Record(string kind, string name, params object[] args)
        {
            Recorded.Add(new AnalyticsRecord(kind, name, args));

            string text = "[Analytics] " + kind + " " + name;
            foreach (object arg in args)
            {
                text += " | " + Describe(arg);
            }
            Debug.Log(text);
        }

        private static string Describe(object arg)
        {
            var attributes = arg as Dictionary<string, string>;
            if (attributes == null)
            {
                return arg == null ? "null" : arg.ToString();
            }

            var pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in attributes)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            return "{" + string.Join(", ", pairs) + "}";
        }
    }
}
