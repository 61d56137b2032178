// Stand-in for the maker's Android bridge (the device side of the app-update calls; there is no
// Android device here): BabyAndroid.CallStatic records and logs each call and calls nothing; so no
// answer ever comes back to an AppUpdateListener unless a host or test plays the device's part.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Product
{
    /// <summary>
    /// One call made to the Android side.
    /// </summary>
    public class BabyAndroidCall
    {
        public string Method;
        public object[] Args;

        public BabyAndroidCall(string method, object[] args)
        {
            Method = method;
            Args = args;
        }
    }

    public static class BabyAndroid
    {
        /// <summary>
        /// Every call so far, oldest first.
        /// </summary>
        public static readonly List<BabyAndroidCall> Calls = new List<BabyAndroidCall>();

        public static void CallStatic(string method, params object[] args)
        {
            Calls.Add(new BabyAndroidCall(method, args));
            Debug.Log("[BabyAndroid] " + method + "(" + string.Join(", ", args) + ")");
        }
    }

    /// <summary>
    /// Carries the game's listener to the Android side, which would answer with the update info
    /// text.
    /// </summary>
    public class AppUpdateListener : AndroidJavaProxy
    {
        /// <summary>
        /// The game's listener, as given.
        /// </summary>
        public Action<string> Listener { get; private set; }

        public AppUpdateListener(Action<string> listener) : base("AppUpdateListener")
        {
            Listener = listener;
        }
    }
}
