/*
 * Detects the squeeze gesture on the press. A drag that moves the pointer down by more than 10
 * pixels from its start marks the squeeze as finished, disables the collider and invokes
 * m_callBack. DragBegin fires at the start of each drag until then. ResetInitialState, which also
 * runs from OnDisable, clears the finished flag, re-enables the collider and restores the position
 * recorded in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace Soda {
    public class SodaSqueezeControl : BaseClick {

        public float rateStrength = 0.07f;

        public Animator m_dragAnimator;

        public bool m_isFinish;

        public UnityAction m_callBack;

        public UnityAction DragBegin;

        public float guideTime = 0;

        public float offset;

        public Vector3 origin;
        public Vector3 originPosition;
        public Vector3 endPos;

        public float distance;

        public float lastHight;

        public float now;

        public bool IsCompleteOneTime = false;

        public int ClickTime = 0;

        /// <summary>
        /// SodaSqueezeJuiceStage disables this component during each squeeze, and that disabling is
        /// what resets the press for the next one.
        /// </summary>
        public void OnDisable () {
            ResetInitialState ();
        }


        public void Start () {

            originPosition = transform.position;

            // offset is the camera-to-object distance. OnBeginDrag uses it as the depth when it
            // converts the pointer to a world point.
            offset = Vector3.Distance (Camera.main.transform.position, transform.position);
        }

        public override void OnBeginDrag (PointerEventData eventData) {
            guideTime = 6;
            if (m_isFinish == true) {
                return;
            }
            if (DragBegin != null) {
                DragBegin ();
            }


            Vector2 mousPos = eventData.position;
            origin = Camera.main.ScreenToWorldPoint (new Vector3 (mousPos.x, mousPos.y, offset));
            // lastHight keeps the screen y at drag start and is never updated during the drag, so
            // the 10-pixel threshold is measured from that start point.
            lastHight = mousPos.y;
        }

        public override void OnDrag (PointerEventData eventData) {
            Vector2 mousPos = eventData.position;
            guideTime = 6;
            if (m_isFinish == true) {
                return;
            }

            if (eventData.pointerDrag.gameObject != null) {

                // Screen y grows upward, so a difference below -10 means a downward drag. For
                // example, a start at 500 and a current y of 480 gives -20, which completes the
                // squeeze.
                if (mousPos.y - lastHight < -10) {
                    m_isFinish = true;
                    // With the collider disabled, no further pointer events arrive until
                    // ResetInitialState turns it back on.
                    GetComponent<Collider> ().enabled = false;
                    if (m_callBack != null) {
                        m_callBack ();
                    }
                    guideTime = 8;
                    return;
                }
            }
        }

        public override void OnEndDrag (PointerEventData eventData) {
            IsCompleteOneTime = false;
            guideTime = 6;
            if (m_isFinish == true) {
                return;
            }
        }

        /// <summary>
        /// 重置压榨状态
        /// </summary>
        public void ResetInitialState () {
            m_isFinish = false;
            ClickTime = 0;
            IsCompleteOneTime = false;
            GetComponent<Collider> ().enabled = true;
            transform.position = originPosition;
        }

        public override void OnPointerDown (PointerEventData eventData) {
        }


        public void Update () {
            // guideTime is only counted down and wrapped back to 6 here; drags also push it back
            // to 6 or 8.
            guideTime -= Time.deltaTime;
            if (guideTime <= 0) {
                guideTime = 6;
            }
        }
    }
}
