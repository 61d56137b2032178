/*
 * Shows recent log lines on screen as well as in the Unity console. The static methods reach the
 * component through GetIns, which builds a holder GameObject when Ins is null; OnAwake sets a red
 * 30-point lower-centred style and keeps the object across scene loads. PrintInfo always calls
 * Debug.Log but keeps lines only in the editor or when BasicEntry reports a debug build,
 * rebuilding _debugString from the list each time, and OnGUI draws that string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
    public class ScreenDebug : MonoSingleton<ScreenDebug>
    {
        private string _debugString;
        private int _maxMessageCount;

        private List<string> _debugList;

        private GUIStyle _gs;

        private static ScreenDebug GetIns()
        {
            if (ScreenDebug.Ins == null)
            {
                GameObject go = new GameObject("&Uno_ScreenDebug");
                return go.AddComponent<ScreenDebug>();
            }
            else
            {
                return ScreenDebug.Ins;
            }
        }

        public static void SetGuiStyle(GUIStyle gs)
        {
            GetIns()._gs = gs;
        }

        public static void SetMaximumMessageCount(int count)
        {
            GetIns()._maxMessageCount = count;
        }

        public static void Log(string s)
        {
            GetIns().PrintInfo(s);
        }

        protected override void OnAwake()
        {
            _gs = new GUIStyle();
            _gs.normal.textColor = Color.red;
            _gs.alignment = TextAnchor.LowerCenter;
            _gs.fontSize = 30;

            DontDestroyOnLoad(this.gameObject);
        }

        public void PrintInfo(string s)
        {
            Debug.Log(s);
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild() || Application.isEditor)
            {
                if (_debugList == null)
                {
                    _debugList = new List<string>();
                }
                // Trimming before Add with ">" keeps up to _maxMessageCount + 1 lines: a maximum of 5
                // shows 6, the default 0 shows only the latest.
                if (_debugList.Count > _maxMessageCount)
                {
                    _debugList.RemoveAt(0);
                }
                _debugList.Add(s);


                _debugString = string.Empty;
                for (int i = 0; i < _debugList.Count; i++)
                {
                    _debugString += _debugList[i] + "\n";
                }
            }
        }

        void OnGUI()
        {
            // The rectangle starts 15 pixels above mid-screen and is 15 pixels taller than half
            // the screen, so its bottom edge meets the screen's bottom and the lower-centred text
            // sits there.
            GUI.Label(new Rect(0, Screen.height * 0.5f - 15, Screen.width, Screen.height * 0.5f + 15), _debugString, _gs);
        }
    }
}
