/*
 * Runs the packing stage. InitialBottleMessage turns every bottle under the given parent into a
 * DragBottleInto, stored at its index in DragBottles and reporting drops to DragOverCallBack(int).
 * Each drop takes the next box slot from GetPosition. The callback counts drops in _invokeActive,
 * removes the packed bottle, renumbers the rest and slides them to BottlePosition slots with input
 * paused.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    public class SodaPackBoxStage : Singleton<SodaPackBoxStage>
    {
        /// <summary>
        /// Counts handled drops; a drop arriving when it is already 5 fires CallBack instead.
        /// </summary>
        public int _invokeActive;
        public List<DragBottleInto> DragBottles;
        public GameObject MoveNode;
        public Vector3 OriginPosition;
        public GameObject[] Position;
        public Transform[] BottlePosition;
        public GameObject StoredObject;
        public UnityEngine.Events.UnityAction CallBack;

        public int Index;
        /// <summary>
        /// Reading this has side effects: it sets StoredObject to the slot and advances Index. For
        /// example, Index 0 returns Position[0] and leaves Index at 1, so read it once per drop.
        /// </summary>
        public Vector3 GetPosition
        {
            get
            {
                StoredObject = Position [Index];
                return Position [Index++].transform.position; 
            }
        }
        /// <summary>
        /// Initials the bottle message.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public void InitialBottleMessage (GameObject origin)
        {
            //释放引导
            Singleton<GuideSound>.Instance.PlayBeginPackBoxGuideSound ();
            CommonData.SodaData = new List<SodaConfigData> ();
            for (int i = 0; i < origin.transform.childCount; i++)
            {
                
                DragBottleInto dragBottle = origin.transform.GetChild (i).gameObject.AddComponent<DragBottleInto> ();
                dragBottle.ScaleObject ();//缩放
                Destroy (dragBottle.transform.GetComponent<BoxCollider> ());
                dragBottle.enabled = false;
                // Assigns by index, so DragBottles must already hold at least as many entries as
                // the parent has children.
                DragBottles [i] = dragBottle;
                DragBottles [i].SetID (i);
                DragBottles [i].IdCallBack = DragOverCallBack;
                DragBottles [i].enabled = true;
                DragBottles [i].gameObject.AddComponent<BoxCollider> ();
            }
        }


        //滑动的回填使用
        public void DragOverCallBack ()
        {
            if (_invokeActive >= 5)
            {
                CallBack ();
                return;
            }
            _invokeActive++;
            //移动
            OriginPosition += new Vector3 (-0.1f, 0, 0);
            MoveNode.transform.DOMove (OriginPosition, 0.3f).OnComplete (delegate
            {
                DragBottles [_invokeActive].enabled = true;
                DragBottles [_invokeActive].gameObject.AddComponent<BoxCollider> ();

            });
        }

        public void DragOverCallBack (int id)
        {
            if (_invokeActive >= 5)
            {

                DataCollection.SendPackBottleIntoCar ();
                CallBack ();
                return;
            }
            _invokeActive++;
            SodaMainManager.Instance.EventSystem.SetActive (false);
            // RemoveAt shifts later bottles down one index, which is why the loop renumbers them.
            // With six bottles, dropping id 2 turns the former 3, 4 and 5 into 2, 3 and 4 and
            // moves them to BottlePosition[2..4].
            DragBottles.RemoveAt (id);
            for (int i = id; i < DragBottles.Count; i++)
            {
                DragBottles [i].SetID (i);
                DragBottles [i].Move (BottlePosition [i].position, null);
            }
            // Input returns after 0.25 s, just after the 0.24 s Move tweens end.
            DOVirtual.DelayedCall (0.25f, delegate {
                SodaMainManager.Instance.EventSystem.SetActive (true);
            });
        }
    }
}
