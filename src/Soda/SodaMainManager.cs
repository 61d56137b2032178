/*
 * Holds the shared references and data of the soda factory and chains its stages through
 * callbacks. Start sizes ColorList to three and wires the squeeze stage to FruitMixToPourStage and
 * the pack stage to SodaPackStageCallBack. The flow runs squeeze, then the installation box, then
 * pouring; the end of pouring starts the tag stage. The tag stage's mixer callback opens packing,
 * and packing's callback restores the main camera and moves to the checkstand. CurrentSodaStage
 * records the stage reached, and Update lets the H, K and G keys jump to packing, squeezing or
 * tagging.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Soda
{
    public class SodaMainManager : Singleton<SodaMainManager>
    {
        public GameObject EventSystem;
        /// <summary>
        /// SodaManager.GeneratorFruit appends each fruit it creates here. BeverageManager reads the
        /// list per squeeze round through SodaFruitRoundEnd.
        /// </summary>
        public List<SodaFruitType> SodaFruitTypeList;
        /// <summary>
        /// The length of SodaFruitTypeList at the end of each squeeze round.
        /// </summary>
        public List<int> SodaFruitRoundEnd;
        [Tooltip("榨汁之前的摄像机")]
        public Camera MainCamera;
        public Camera Main3DCamera;
        public Color[] ColorList;
        public MoveBottle MoveBottles;
        public SodaManager SodaManage;
        public SkinCamera SkinCameraControl;
        public InstallationBoxManager InstallationBoxManage;
        public BeverageManager BeveraManage;
        public SodaPutHatStageManager SodaPutHatStage;
        public SodaSqueezeJuiceStage SodaSqueezeStage;
        public SodaFactoryConveyorController SodaFactoryControl;
        public SodaPackBoxStage SodaPackBoxManager;
        public MixMediator MixStageManager;
        public SodaStage CurrentSodaStage;

        void Start ()
        {
            // Replaces any Inspector array with three default entries, so colour ids are 0 to 2.
            ColorList = new Color[3];
            SodaSqueezeStage.CallBack = FruitMixToPourStage;
            SodaPackBoxManager.CallBack = SodaPackStageCallBack;
        }

        public void Update ()
        {
            if (Input.GetKeyDown (KeyCode.H))
            {
                OnPutTagToDragBottleToBasket ();
            }

            if (Input.GetKeyDown (KeyCode.K))
            {
                SqueenFruitStage ();
            }

            if (Input.GetKeyDown (KeyCode.G)) {
                StartCoroutine (OnPutTagOnBottleStage ());
            }
        }

        /// <summary>
        /// 榨果汁阶段
        /// </summary>
        public void SqueenFruitStage ()
        {
            CurrentSodaStage = SodaStage.榨汁阶段;
            // Captures the camera tagged MainCamera at this point. SodaPackStageCallBack later
            // copies the pack camera onto it.
            MainCamera = Camera.main;
            SkinCameraControl.DoMoveToSqueezeCamera (SkinCameraControl.SqueezeBeginCamera.GetComponent<Camera> ());
            SodaSqueezeStage.gameObject.SetActive (true);
        }
        /// <summary>
        /// 装果汁瓶
        /// </summary>
        public void FruitMixToPourStage ()
        {
            BeveraManage.gameObject.SetActive (true);
            InstallationBoxManage.OnitialColor ();
            SkinCameraControl.FruitMixToPourStageCamera (() =>
            {
                // StartCoroutine runs Begin up to its first yield before the next line assigns
                // CallBack.
                StartCoroutine (InstallationBoxManage.Begin ());
                InstallationBoxManage.CallBack = () =>
                {
                    // BeverageManager.Begin and OnPourStage run together when the box stage
                    // reports back, so the pour callback is set before any pour can finish.
                    StartCoroutine (BeveraManage.Begin ());
                    OnPourStage ();
                };
            });
        }
        /// <summary>
        /// 灌溉阶段
        /// </summary>
        public void OnPourStage ()
        {
            CurrentSodaStage = SodaStage.灌溉阶段;
            // Calling the iterator method only creates the enumerator. None of
            // OnPutTagOnBottleStage runs until BeverageManager starts it after the sixth pour.
            BeveraManage.CallBack = OnPutTagOnBottleStage ();
        }
        /// <summary>
        /// 盖盖子阶段
        /// </summary>
        /// <returns>The put bottle hat stage.</returns>
        public IEnumerator OnPutBottleHatStage ()
        {
            GNotify.GAME.Send ("水瓶泡泡");
            SodaManage.ResetAllData ();
            // As in OnPourStage, this stores a not-yet-started tag-stage enumerator for the hat
            // stage to run.
            SodaPutHatStage.CallBack = OnPutTagOnBottleStage ();
            MoveBottles.MoveToHatDefaultPosition (SodaManage.ParentNode);
            MoveBottles.SetBottleToStickPosition (SodaManage.ParentNode);
            MoveBottles.RotateToTargetDirection (SodaManage.ParentNode);
            yield return new WaitForSeconds (0.2f);
            SkinCameraControl.MoveCameraToPutHatStage ();
            SodaPutHatStage.gameObject.SetActive (true);
            yield return new WaitForSeconds (0.5f);
            SodaManage.ParentNode.SetActive (true);
            CurrentSodaStage = SodaStage.压盖阶段;
        }

        /// <summary>
        /// 贴标阶段
        /// </summary>
        public IEnumerator OnPutTagOnBottleStage ()
        {
            // Input is off while the bottles are repositioned. It is turned back on only after the
            // mixer callback is set.
            EventSystem.SetActive (false);
            GNotify.GAME.Send ("水瓶泡泡");
            CurrentSodaStage = SodaStage.压盖阶段;
            SodaManage.ResetAllData ();
            MoveBottles.MoveToHatDefaultPosition (SodaManage.ParentNode);
            MoveBottles.SetBottleToStickPosition (SodaManage.ParentNode);
            MoveBottles.RotateToTargetDirection (SodaManage.ParentNode);
            yield return new WaitForSeconds (0.1f);
            SodaManage.ParentNode.SetActive (true);
            MixStageManager.gameObject.SetActive (true);
            MixStageManager.SetCallBack (OnPutTagToDragBottleToBasket);
            EventSystem.SetActive (true);
            CurrentSodaStage = SodaStage.贴标阶段;
        }
        /// <summary>
        /// 装瓶子到装箱子的阶段
        /// </summary>
        public void OnPutTagToDragBottleToBasket ()
        {
            // Resetting BottleIndex makes SodaManager.GetBottle start again at the first child.
            SodaManage.ResetAllData ();
            SkinCameraControl.PackBoxCameraStage ();
            SodaManage.ParentNode.SetActive (true);
            MoveBottles.SetBottlePosition (SodaManage.ParentNode);
            SodaPackBoxManager.gameObject.SetActive (true);
            // Turns each child of the bottle parent into a draggable bottle for packing.
            SodaPackBoxManager.InitialBottleMessage (SodaManage.ParentNode);
        }

        public void SodaPackStageCallBack ()
        {
            // Copies the pack camera's field of view, position and local rotation onto MainCamera
            // before showing it.
            Camera packCamera = SkinCameraControl.GetPackCameraAndHide ();
            MainCamera.fieldOfView = packCamera.fieldOfView;
            MainCamera.transform.position = packCamera.transform.position;
            MainCamera.transform.localEulerAngles = packCamera.transform.localEulerAngles;
            MainCamera.gameObject.SetActive (true);
            SodaFactoryGameManager.Instance.MoveToCheckstand ();
        }
    }
}
