/*
 * Lets the player drag an object across the screen at a fixed camera depth until it passes a
 * height threshold. When it does, the drag ends for good, the collider is turned off, an animation
 * plays and m_callBack runs. Disabling the component restores its start position and lets it be
 * dragged again. The press animation inherited from BaseClick is suppressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Soda
{
    public class DragBottleRobot : BaseClick
    {
        public Animator m_dragAnimator;
        public float m_percentRate;
        public bool m_isFinish = false;
        public UnityAction m_callBack;
        public float guideTime;
        bool isDragState = true;
        public float offset;
        public Vector3 origin;
        public Vector3 originPosition;
        public Vector3 endPos;
        public float rateStrength = 0.07f;
        public float distance;
        public float lastHight;
        public float now = 0;

        /// <summary>
        /// Restoring the state here means a re-enabled object starts undragged at its original
        /// position.
        /// </summary>
        public void OnDisable()
        {
            ResetInitialState();
        }

        public void Start()
        {
            originPosition = transform.position;
            // The camera distance is used as the z value in ScreenToWorldPoint, so dragged points
            // stay at the object's starting depth.
            offset = Vector3.Distance(Camera.main.transform.position, transform.position);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            guideTime = 6;
            // Each drag event resets guideTime to 6; once finished, drags are ignored until
            // ResetInitialState runs.
            if (m_isFinish) return;
            Vector2 eventPosition = eventData.position;
            origin = Camera.main.ScreenToWorldPoint(new Vector3(eventPosition.x, eventPosition.y, offset));
        }

        public override void OnDrag(PointerEventData eventData)
        {
            guideTime = 6;
            if (m_isFinish) return;
            if (eventData.pointerDrag.gameObject != null)
            {
                Vector2 eventPosition = eventData.position;
                endPos = Camera.main.ScreenToWorldPoint(new Vector3(eventPosition.x, eventPosition.y, offset));
                transform.position = endPos;
                // Finishes when the pointer's world height differs from lastHight by more than
                // 0.23. The collider is then disabled so no further drags arrive, and the callback
                // runs once.
                if (Mathf.Abs(endPos.y - lastHight)> 0.23f)
                {
                    m_isFinish = true;
                    GetComponent<Collider>().enabled = false;
                    if (m_dragAnimator != null)
                    {
                        m_dragAnimator.Play("封盖下压");
                    }
                    if (m_callBack != null)
                    {
                        m_callBack();
                    }
                    guideTime = 8;
                }
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            guideTime = 6;
            if (m_isFinish) return;
        }

        /// <summary>
        /// Overriding with an empty body skips BaseClick's scale animation and m_beginCallBack.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
        }

        public void ResetInitialState()
        {
            m_isFinish = false;
            GetComponent<Collider>().enabled = true;
            transform.position = originPosition;
        }

        /// <summary>
        /// Counts down and wraps back to 6 when it reaches zero.
        /// </summary>
        public void Update()
        {
            guideTime -= Time.deltaTime;
            if (guideTime <= 0)
            {
                guideTime = 6;
            }
        }
    }
}
