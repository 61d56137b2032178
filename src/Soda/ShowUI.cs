using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Soda
{
    /// <summary>
    /// 显示UI
    /// </summary>
    public class ShowUI : MonoBehaviour
    {
        /// <summary>
        /// 显示UI
        /// </summary>
        public Image UI;
        //显示
        public void OnEnable()
        {
            // Rotates back and forth to z -20 and back forever; the loop of an earlier enable is
            // killed first so only one runs.
            UI.rectTransform.DOKill();
            UI.rectTransform.DORotate(new Vector3(0, 0, -20), 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
