/*
 * Handles dragging one box onto a target. Starting a drag opens the robot hand, signals the guide
 * arrow and moves the box onto the drag layer. On release, a ray from the pointer is tested
 * against every collider. If the ray hits the named target, the box snaps to EndPosition, starts
 * the coroutine in CallBack and disables itself. Otherwise it slides back and is reset, so it can
 * be dragged again.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Soda
{
    public class DragBoxOnDesk : BaseClickObject
    {
        public int FlyPosition = 0;
        /// <summary>
        /// Coroutine supplied by InstallationBoxManager and started once when the box lands; an
        /// enumerator runs only once, so the manager assigns a fresh one to each box.
        /// </summary>
        public IEnumerator CallBack = null;
        public Transform EndPosition;
        public UnityAction DragBegin;

        protected override void Start()
        {
            base.Start();
            onDragBegin = OneBegin;
            onDragEnd = OnEndDrag;
            canDrag = true;
            // Turns off multi-touch for the whole app, so only one finger can drive the drag.
            Input.multiTouchEnabled = false;
            // Local start position used both for the slide back and for RestDefaultState.
            originalPosition = transform.localPosition;
        }

        protected override void Update()
        {
            base.Update();
        }

        public void OneBegin(PointerEventData data)
        {
            Singleton<InstallationBoxManager>.Instance.OpenRobotHand(true);
            GNotify.GAME.Send("水桶引导箭头", "Guide", null);
            Utility.ChangeLayer(gameObject, ProjectLayers.DragObject);
            if (this.DragBegin != null) this.DragBegin();
        }

        void OnEndDrag(PointerEventData eventData)
        {
            // RaycastAll returns every hit along the pointer ray, so the target is found even
            // behind other colliders.
            Ray ray = Camera.main.ScreenPointToRay(eventData.position);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.gameObject.name == "碰撞体")
                {
                    if (hit.collider.gameObject)
                    {
                        canDrag = false;
                        // canDrag is cleared before the 0.1 s snap, so the box cannot be grabbed
                        // mid-tween. Disabling the component afterwards stops any further handling
                        // of this box.
                        transform.DOMove(EndPosition.position, 0.1f).OnComplete(() =>
                        {
                            Utility.ChangeLayer(gameObject, ProjectLayers.Default);
                            StartCoroutine(CallBack);
                            enabled = false;
                        });
                    }
                    else
                    {
                        canDrag = false;
                        transform.DOLocalMove(originalPosition, 0.3f).OnComplete(() =>
                        {
                            RestDefaultState();
                        });
                    }
                    // The first hit with the target name decides the outcome, and later hits are
                    // ignored.
                    return;
                }
            }
            // With no target under the pointer, the box slides back over 0.3 s and is only
            // draggable again after RestDefaultState.
            canDrag = false;
            transform.DOLocalMove(originalPosition, 0.3f).OnComplete(() =>
            {
                RestDefaultState();
            });
        }


        public override void OnPointerDown(PointerEventData eventData)
        {
            Singleton<InstallationBoxManager>.Instance.OpenRobotHand(true);
            base.OnPointerDown(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            Singleton<InstallationBoxManager>.Instance.OpenRobotHand(false);
            base.OnPointerUp(eventData);
        }

        /// <summary>
        /// Stops remaining tweens, restores the start position and scale, closes the hand and
        /// re-enables dragging.
        /// </summary>
        public void RestDefaultState()
        {
            Singleton<InstallationBoxManager>.Instance.OpenRobotHand(false);
            transform.DOKill();
            transform.localPosition = originalPosition;
            transform.localScale = originalScale;
            Utility.ChangeLayer(gameObject, ProjectLayers.Default);
            canDrag = true;
        }
    }
}
