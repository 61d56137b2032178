/*
 * Turns a drag into signed rotation angles about a screen-space centre. Init must supply the
 * centre and the start, step and end callbacks. SetCanRotate gates new drags. Each drag event
 * reports the angle swept since the previous pointer position; pointer down and up are accepted
 * but do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
	public class SodaRotateObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
	{
		public bool CanRotate { get; private set; }

		private void Start()
		{
		}

		private void Update()
		{
		}

		public void Init(Vector2 center, Action onRotateStart, Action<float> onRotating, Action onRotateEnd)
		{
			// The centre is compared with PointerEventData.position, so it is in screen pixels.
			this._rotateCenter = center;
			this._onStartRotating = onRotateStart;
			this._onRotating = onRotating;
			this._onEndRotating = onRotateEnd;
		}

		public void SetCanRotate(bool canRotate)
		{
			this.CanRotate = canRotate;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (this.CanRotate)
			{
				this._isRotating = true;
				if (this._onStartRotating != null)
				{
					this._onStartRotating();
				}
				this.DragDelta(eventData.position, eventData.delta);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (this.CanRotate && this._isRotating)
			{
				this.DragDelta(eventData.position, eventData.delta);
			}
		}

		/// <summary>
		/// CanRotate is not checked here, so a rotation already under way still reports its last
		/// step and its end after SetCanRotate(false).
		/// </summary>
		public void OnEndDrag(PointerEventData eventData)
		{
			if (this._isRotating)
			{
				this.DragDelta(eventData.position, eventData.delta);
				if (this._onEndRotating != null)
				{
					this._onEndRotating();
				}
				this._isRotating = false;
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
		}

		public void OnPointerUp(PointerEventData eventData)
		{
		}

		/// <summary>
		/// Measures the angle between the pointer's previous and current offsets from the centre.
		/// The sign comes from the cross product's z, with counter-clockwise taken as positive.
		/// E.g. centre (0,0), pointer (0,10), delta (-10,10): from = (10,0), to = (0,10), angle 90,
		/// z = 100 &gt; 0, so +90.
		/// </summary>
		private void DragDelta(Vector2 pointer, Vector2 delta)
		{
			Vector2 from = pointer - delta - this._rotateCenter;
			Vector2 to = pointer - this._rotateCenter;
			float angle = Vector2.Angle(from, to);
			if (Vector3.Cross(from, to).z < 0f)
			{
				angle = -angle;
			}
			if (this._onRotating != null)
			{
				this._onRotating(angle);
			}
		}

		protected Action _onStartRotating;

		protected Action<float> _onRotating;

		protected Action _onEndRotating;

		protected bool _isRotating;

		private Vector2 _rotateCenter;
	}
}
