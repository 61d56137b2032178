/*
 * Makes an object draggable under the pointer, in front of the main camera of
 * SodaFactoryCameraController. On press it grows and moves to the DragObject layer. While dragging
 * it follows the pointer at a fixed depth. On release it tweens back to its rest pose, then
 * returns to the EventTrigger layer. Subclasses plug into the drag phases through the three
 * protected callbacks and can override the press and release handling.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
	public class SodaDragObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
	{
		protected virtual void Start()
		{
			this.Init();
		}

		/// <summary>
		/// Records the rest scale and local position that OnFingerUp and Reset animate back to. It
		/// runs from Start, so it holds whatever pose the object had then.
		/// </summary>
		public void Init()
		{
			this._originalScale = base.transform.localScale;
			this._originalPosition = base.transform.localPosition;
		}

		public void SetCanDrag(bool canDrag)
		{
			this._canDrag = canDrag;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (this._canDrag)
			{
				this._isDraging = true;
				this._lastEventData = eventData;
				// The camera distance is taken once at drag start so the object keeps that depth
				// while it follows the pointer.
				this._distanceToCamera = Vector3.Distance(base.transform.position, Singleton<SodaFactoryCameraController>.Instance.MainCamera.transform.position);
				if (this._onDragBegin != null)
				{
					this._onDragBegin(eventData);
				}
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (this._canDrag && this._isDraging)
			{
				this._lastEventData = eventData;
				// Adding Vector3.forward * distance sets the screen point's z, which
				// ScreenToWorldPoint reads as depth from the camera.
				base.transform.position = Singleton<SodaFactoryCameraController>.Instance.MainCamera.ScreenToWorldPoint((Vector3)eventData.position + Vector3.forward * this._distanceToCamera);
				if (this._onDraging != null)
				{
					this._onDraging(eventData);
				}
			}
		}

		/// <summary>
		/// _isDraging is cleared even when dragging has been disabled. The end callback only fires
		/// if dragging is still allowed.
		/// </summary>
		private void DragEnd(PointerEventData eventData)
		{
			if (this._canDrag && this._isDraging && this._onDragEnd != null)
			{
				this._onDragEnd(eventData);
			}
			this._isDraging = false;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			this.DragEnd(eventData);
		}

		protected virtual void OnFingerDown(PointerEventData eventData)
		{
			if (this._canDrag)
			{
				this._isDown = true;
				this._lastEventData = eventData;
				// Killing without completing stops any running return tween so the grow tween
				// doesn't fight it. The killed tween's OnComplete layer change does not run.
				base.transform.DOKill(false);
				base.transform.DOScale(this._originalScale * this.ScaleSize, 0.5f);
				Utility.ChangeLayer(base.gameObject, ProjectLayers.DragObject);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			this.OnFingerDown(eventData);
		}

		protected virtual void OnFingerUp(PointerEventData eventData)
		{
			if (this._canDrag)
			{
				base.transform.DOKill(false);
				base.transform.DOScale(this._originalScale, 0.5f);
				// The layer switches back only after the move finishes. A press during the move
				// kills this tween, so the object stays on the DragObject layer.
				base.transform.DOLocalMove(this._originalPosition, 0.5f, false).OnComplete(delegate()
				{
					Utility.ChangeLayer(base.gameObject, ProjectLayers.EventTrigger);
				});
				this._isDown = false;
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			this.OnFingerUp(eventData);
		}

		/// <summary>
		/// Losing focus can swallow pointer-up and end-drag events, so both are replayed with the
		/// last stored event data.
		/// </summary>
		private void OnApplicationFocus(bool focus)
		{
			if (!focus)
			{
				if (this._isDown)
				{
					this.OnFingerUp(this._lastEventData);
				}
				if (this._isDraging)
				{
					this.DragEnd(this._lastEventData);
				}
			}
		}

		/// <summary>
		/// Same return animation as OnFingerUp, but it ignores _canDrag and leaves _isDown
		/// untouched.
		/// </summary>
		public void Reset()
		{
			base.transform.DOKill(false);
			base.transform.DOScale(this._originalScale, 0.5f);
			base.transform.DOLocalMove(this._originalPosition, 0.5f, false).OnComplete(delegate()
			{
				Utility.ChangeLayer(base.gameObject, ProjectLayers.EventTrigger);
			});
		}

		public float ScaleSize = 2f;

		protected Vector3 _originalPosition;

		protected Vector3 _originalScale;

		protected float _distanceToCamera;

		protected bool _canDrag;

		protected bool _isDraging;

		protected bool _isDown;

		/// <summary>
		/// Optional drag hooks set by subclasses; a null hook is skipped.
		/// </summary>
		protected Action<PointerEventData> _onDragBegin;

		protected Action<PointerEventData> _onDraging;

		protected Action<PointerEventData> _onDragEnd;

		/// <summary>
		/// The most recent pointer event, kept so OnApplicationFocus can replay release and
		/// drag-end.
		/// </summary>
		protected PointerEventData _lastEventData;
	}
}
