/*
 * Forwards app self-update and update-info requests to static Android methods, queued onto the
 * main thread, unless the IsChineseInternational check on the shared BasicEntry instance stops
 * them first.
 */
using System;
using UnityEngine;
using Talmenix.Uno;

namespace Talmenix.Product {

    public class AppUpdatePlugin {
        public static void SelfUpdate(bool needProgressDialog) {
            if (BasicEntryInternalExt.IsChineseInternational(LazyEasyAccess<BasicEntry>.Ins))
                return;

            ThreadHelper.QueueOnMainThread(delegate {
                BabyAndroid.CallStatic("selfUpdate", needProgressDialog);
            });
        }

        public static void GetUpdateInfo(string packageName, int versionCode, Action<string> appUpdateListener) {
            if (Application.isEditor) {
                // In the editor the listener is never called.
                return;
            }

            if (BasicEntryInternalExt.IsChineseInternational(LazyEasyAccess<BasicEntry>.Ins))
            {
                // Callers still get a callback, with an empty string, when the Android query is
                // skipped.
                appUpdateListener(string.Empty);
                return;
            }

            ThreadHelper.QueueOnMainThread(delegate {
                BabyAndroid.CallStatic("getUpdateInfo", packageName, versionCode, new AppUpdateListener(appUpdateListener));
            });
        }

        [Obsolete("需要这个功能请跟框架组反馈")]
        public static void StartDownload(string url, AndroidJavaProxy downloadListener) {
        }

    }
}
