// Stand-in for Unity's UI Image (no Unity on this machine): the sprite it shows and how much of it
// is filled. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite;

        /// <summary>The filled part, from 0 to 1 (values outside are clamped).</summary>
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
