/*
 * Runs the three-car sequence for placing the cans. Begin raises the current car's arm, moves the
 * camera and arms the matching DragBoxOnDesk with a fresh PutHatOnDeskCallBack coroutine. When
 * that box lands, the coroutine retracts the arm and leaves the can behind. The car then drives
 * off along two waypoints, and either the next car is brought in or, after the third, CallBack
 * runs. OpenRobotHand lets the boxes drive the current car's hand animation.
 */
using UnityEngine.Events;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Soda
{
    public class InstallationBoxManager : Singleton<InstallationBoxManager>
    {
        /// <summary>
        /// Index of the current car, box and can mesh; it runs from 0 to 2.
        /// </summary>
        public int index = 0;
        public UnityAction CallBack;
        public GameObject[] CarList;
        public Animator[] CarAnimatorList;
        public DragBoxOnDesk[] DragBox;
        public MeshRenderer[] MeshColor;
        public PutCansGuide PutCansGuideManager;
        public Transform OutPositionOne;
        public Transform OutPositionTwo;
        public Transform EndPosition;
        bool IsBeginGuide = false;
        float GuideTime;

        /// <summary>
        /// Tints the second material of each of the three can meshes with the matching colour at
        /// alpha 200/255, about 0.78. ColorList needs at least three entries and each mesh at least
        /// two materials.
        /// </summary>
        public void OnitialColor()
        {
            Color canColor = Color.white;
            for (int i = 0; i < 3; i++)
            {
                canColor = Singleton<SodaMainManager>.Instance.ColorList[i];
                canColor.a = 200.0f / 255.0f;
                MeshColor[i].materials[1].color = canColor;
            }
        }

        public IEnumerator Begin()
        {
            CarAnimatorList[index].Play("抬起");
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.小车机械臂升起);
            // The wait lets the lift animation play before the camera moves; the box becomes
            // draggable 0.6 s later.
            yield return new WaitForSeconds(0.88f);
            Singleton<SodaMainManager>.Instance.SkinCameraControl.MoveToPutBoxIntoRobotCamera();
            yield return new WaitForSeconds(0.6f);
            Singleton<GuideSound>.Instance.PlayBeforePourIntoBottle();
            DragBox[index].FlyPosition = index;
            DragBox[index].enabled = true;
            // Calling the iterator only creates the enumerator; its body runs when DragBoxOnDesk
            // starts it after the drop.
            DragBox[index].CallBack = PutHatOnDeskCallBack();
        }

        public void OpenRobotHand(bool isOpen)
        {
            if (isOpen)
            {
                CarAnimatorList[index].Play("松开");
            }
            else
            {
                CarAnimatorList[index].Play("松回");
            }
        }

        public IEnumerator PutHatOnDeskCallBack()
        {
            PutCansGuideManager.Hide();
            IsBeginGuide = false;
            PutCansGuideManager.Hide();
            PutCansGuideManager.AddGuidePoition();
            CarAnimatorList[index].Play("收回");
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.放置罐子);
            SoundPlayManager.PlayEffectSound(SodaEffectSounds.小车放下机械臂开走);
            yield return new WaitForSeconds(1.32f);
            // Detaching the can mesh from the car leaves it on the desk while the car drives away.
            MeshColor[index].transform.parent = null;
            var seq = DOTween.Sequence();
            // The move, turn and move take 0.5 + 0.2 + 0.5 = 1.2 s, the same as the wait that
            // follows before the car is hidden.
            seq.Append(CarAnimatorList[index].transform.DOMove(OutPositionOne.position, 0.5f).SetEase(Ease.Linear));
            seq.Append(CarAnimatorList[index].transform.DORotate(new Vector3(0, -90, 0), 0.2f));
            seq.Append(CarAnimatorList[index].transform.DOMove(OutPositionTwo.position, 0.5f).SetEase(Ease.Linear));
            yield return new WaitForSeconds(1.2f);
            CarAnimatorList[index].gameObject.SetActive(false);
            // After the third car, index 2, finishes, the completion is reported, CallBack runs
            // and this manager disables itself; CallBack must be assigned by then.
            if (index >= 2)
            {
                DataCollection.SendPutCansOnDesk();
                CallBack();
                this.enabled = false;
                PutCansGuideManager.Hide();
                PutCansGuideManager.SetGuideKey();
            }
            else
            {
                // Otherwise the next car drives to EndPosition over 0.5 s and lifts for 0.88 s
                // before its box is armed with a new coroutine.
                index++;
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.小车机械臂升起);
                CarAnimatorList[index].transform.DOMove(EndPosition.position, 0.5f);
                yield return new WaitForSeconds(0.5f);
                CarAnimatorList[index].Play("抬起");
                yield return new WaitForSeconds(0.88f);
                DragBox[index].FlyPosition = index;
                DragBox[index].enabled = true;
                DragBox[index].CallBack = PutHatOnDeskCallBack();
                IsBeginGuide = true;
                GuideTime = 5;
            }
        }
    }
}
