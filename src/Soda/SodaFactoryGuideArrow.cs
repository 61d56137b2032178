/*
 * Animates a guide arrow image in a loop. Each second it fills from empty to full while sliding
 * back to its rest position from a point two image heights behind it, measured along its own
 * rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soda
{
    public class SodaFactoryGuideArrow : MonoBehaviour
    {
        Image _arrowImage;

        Vector3 _originalPosition;


        // Use this for initialization
        void Start()
        {

        }

        void OnEnable()
        {
            // Caching only on the first enable keeps _originalPosition from picking up the offset
            // that later enables apply below.
            if (_arrowImage == null)
            {
                _arrowImage = GetComponent<Image>();

                _originalPosition = transform.localPosition;
            }

            float offsetLength = _arrowImage.rectTransform.sizeDelta.y;
            float rotationZ = _arrowImage.rectTransform.localEulerAngles.z * Mathf.Deg2Rad;

            _arrowImage.fillAmount = 0;

            // Example: a height of 40 at rotation 0° starts the arrow 80 units left of its rest
            // point; at 90° it starts 80 units below.
            transform.localPosition = _originalPosition - new Vector3(offsetLength * Mathf.Cos(rotationZ), offsetLength * Mathf.Sin(rotationZ)) * 2;

            _arrowImage.DOFillAmount(1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

            transform.DOLocalMove(_originalPosition, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        }

        /// <summary>
        /// Killing both looping tweens lets OnEnable restart them from a reset fill and position.
        /// </summary>
        void OnDisable()
        {
            _arrowImage.DOKill();
            transform.DOKill();
        }

    }
}
