/*
 * Makes a bottle draggable during packing; SodaPackBoxStage adds it to each bottle and assigns Id
 * and IdCallBack. When a drag ends, a ray from the main camera through the release point looks for
 * an object named "Node". On a hit, the bottle snaps to the next box slot, its SodaData is
 * recorded, it is parented under that slot, its collider is disabled and IdCallBack reports its
 * Id. Otherwise it slides back to originalPosition and is reset. Move lets the stage shift waiting
 * bottles and makes the new spot their return point.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
    public class DragBottleInto : BaseClickObject
    {
        public int Id;
        public bool DragOver = false;
        public UnityEngine.Events.UnityAction CallBack;
        public UnityEngine.Events.UnityAction<int> IdCallBack;
        public void SetID (int ID)
        {
            Id = ID;
        }

        public bool IsDragOver
        {
            get{ return DragOver; }
            set{ DragOver = value; }
        }
        /// <summary>
        /// Move the specified movePosition and callBack.
        /// </summary>
        /// <param name="movePosition">Move position.</param>
        /// <param name="callBack">Call back.</param>
        public void Move (Vector3 movePosition, UnityEngine.Events.UnityAction callBack)
        {
            // Tweens over 0.24 s. originalPosition changes at once, so a failed drop during the
            // tween returns the bottle to the new spot.
            transform.DOMove (movePosition, 0.24f).SetEase (Ease.InSine).OnComplete (delegate 
                {
                    if (callBack != null)
                    {
                        callBack (); 
                    }
                });
            originalPosition = movePosition;
        }
        protected override void Start ()
        {
            // Detaching from the parent makes local and world position the same. That lets Move's
            // world target serve the local-space return tween and reset.
            transform.parent = null;
            base.Start ();
            onDragBegin = OneBegin;
            onDragEnd = OnEndDrag;
            canDrag = true;
            // This is a global setting, so the whole app takes one touch at a time.
            Input.multiTouchEnabled = false;
            originalPosition = transform.localPosition;
            ScaleSize = 1.05f;
        }
        /// <summary>
        /// Scales the object.
        /// </summary>
        /// <param name="scale">Scale.</param>
        public void ScaleObject (float scale = 1.32f)
        {
            // Divides the scale, so the default shrinks the bottle by 1.32; repeated calls
            // compound.
            transform.localScale /= scale;
        }
        protected override void Update ()
        {
            base.Update ();
        }
        public void OneBegin (PointerEventData data)
        {
            Utility.ChangeLayer (gameObject,ProjectLayers.DragObject);
        }

        private void OnEndDrag (PointerEventData eventData)
        {
            SoundPlayManager.PlayEffectSound (SodaEffectSounds.拖放水果);
            // RaycastAll returns every hit in no guaranteed order, so the first object named
            // "Node" in the array decides.
            Ray ray = Camera.main.ScreenPointToRay (eventData.position);
            RaycastHit[] hits = Physics.RaycastAll (ray);
            foreach (var hit in hits)
            {
                if (hit.transform.gameObject.name == "Node")
                {
                    if (hit.collider.gameObject)
                    {
                        //判断瓶子
                        canDrag = false;
                        // Reading GetPosition advances the stage's slot index, so each successful
                        // drop gets the next slot.
                        transform.DOMove (Singleton<SodaPackBoxStage>.Instance.GetPosition, 0.1f).OnComplete (delegate 
                            {
                                CommonData.SodaData.Add (gameObject.GetComponent<SodaProductObject>().SodaData);
                                Utility.ChangeLayer (gameObject, ProjectLayers.Default);
                                IdCallBack (Id);
                                IsDragOver = true;
                                transform.parent = Singleton<SodaPackBoxStage>.Instance.StoredObject.transform;
                                // With the collider off, the packed bottle can no longer be hit or
                                // dragged.
                                GetComponent<BoxCollider>().enabled = false;
                            });
                    } else
                    {
                        canDrag = false;
                        transform.DOLocalMove (originalPosition, 0.6f).OnComplete (delegate
                            {
                                RestDefaultState ();
                            });
                    }
                    return;
                }
            }
            // Nothing named "Node" was hit, so the bottle returns and becomes draggable again.
            canDrag = false;
            transform.DOLocalMove (originalPosition, 0.6f).OnComplete (delegate
                {
                    RestDefaultState ();
                });
        }
        /// <summary>
        /// Rests the state of the default.
        /// </summary>
        public void RestDefaultState ()
        {
            // DOKill(false) stops running tweens without completing them, so no pending OnComplete
            // fires after the snap back.
            transform.DOKill (false);
            transform.localPosition = originalPosition;
            transform.localScale = originalScale;
            Utility.ChangeLayer (gameObject, ProjectLayers.Default);
            canDrag = true;
        }
    }
}
