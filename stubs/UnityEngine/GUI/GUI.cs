// Stand-in for Unity's immediate-mode GUI (no Unity on this machine): OnGUI is never called by the
// frame loop and nothing is drawn, so these only carry what the callers set.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
    }

    public static class GUI
    {
        /// <summary>Draws a text label; with nothing drawn here it has no effect.</summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public static class GUIUtility
    {
        /// <summary>The id of the GUI control the pointer holds; 0 as no GUI control exists here.</summary>
        public static int hotControl { get; set; }
    }
}
