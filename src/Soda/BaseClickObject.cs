using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
    /// <summary>
    /// A 3D object the player presses and drags with the main camera: a press grows it by
    /// ScaleSize and the release shrinks it back; a drag keeps it at the depth it had when the drag
    /// began, under the pointer. What a drop does is left to onDragEnd.
    /// </summary>
    public class BaseClickObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Scale factor, relative to originalScale, while the object is held.
        /// </summary>
        public float ScaleSize = 2f;

        protected bool canDrag;

        protected Vector3 originalPosition;

        protected Vector3 originalScale;

        protected Action<PointerEventData> onDragBegin;

        protected Action<PointerEventData> onDragEnd;

        private float _distanceToCamera;

        private bool _isDraging;

        private bool _isDown;

        private Tween _scaleTween;

        /// <summary>
        /// Home pose: the local position and scale the object has when it starts.
        /// </summary>
        protected virtual void Start()
        {
            originalPosition = transform.localPosition;
            originalScale = transform.localScale;
        }

        /// <summary>
        /// Nothing to do each frame here; subclasses extend it.
        /// </summary>
        protected virtual void Update()
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (canDrag)
            {
                _isDown = true;
                ScaleTo(originalScale * ScaleSize);
            }
        }

        /// <summary>
        /// Shrinks back only what a press grew; position is left to the drop handling.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (_isDown)
            {
                _isDown = false;
                ScaleTo(originalScale);
            }
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            if (canDrag)
            {
                _isDraging = true;
                // Captured once so the object keeps the same distance for the whole drag.
                _distanceToCamera = Vector3.Distance(transform.position, Camera.main.transform.position);
                if (onDragBegin != null)
                {
                    onDragBegin(eventData);
                }
            }
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (canDrag && _isDraging)
            {
                transform.position = Camera.main.ScreenToWorldPoint((Vector3)eventData.position + Vector3.forward * _distanceToCamera);
            }
        }

        /// <summary>
        /// onDragEnd runs only for a drag that was allowed and started; the drag flag is always
        /// cleared.
        /// </summary>
        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (canDrag && _isDraging && onDragEnd != null)
            {
                onDragEnd(eventData);
            }
            _isDraging = false;
        }

        /// <summary>
        /// Replaces only the running press or release scale tween, so a move tween started by a
        /// drop keeps going.
        /// </summary>
        private void ScaleTo(Vector3 scale)
        {
            if (_scaleTween != null)
            {
                _scaleTween.Kill();
            }
            _scaleTween = transform.DOScale(scale, 0.5f);
        }
    }
}
