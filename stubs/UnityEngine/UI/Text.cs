// Stand-in for Unity's UI Text (no Unity on this machine): the string a label shows. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
