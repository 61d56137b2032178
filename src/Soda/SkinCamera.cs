using System;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Moves the juice-line camera from view to view. Each view is a marker Transform set by the
    /// scene; the camera tweens to the marker's position and rotation and calls back when it
    /// arrives.
    /// </summary>
    public class SkinCamera : MonoBehaviour
    {
        /// <summary>
        /// Seconds a full camera move takes.
        /// </summary>
        private const float MOVE_TIME = 1f;

        /// <summary>
        /// Seconds a short move inside one station takes.
        /// </summary>
        private const float SHORT_MOVE_TIME = 0.5f;

        /// <summary>
        /// The camera that films the juice line; it takes over from the factory camera at the
        /// squeeze stage and is hidden again after packing.
        /// </summary>
        public Camera JuiceCamera;

        /// <summary>
        /// First view of the squeezer; its Camera gives the field of view the juice line uses
        /// (keep that Camera disabled).
        /// </summary>
        public GameObject SqueezeBeginCamera;

        /// <summary>
        /// View of the squeezer while fruit is put in.
        /// </summary>
        public Transform FruitMixPosition;

        /// <summary>
        /// Closer view of the squeezer while it is pressed.
        /// </summary>
        public Transform FruitMixTwoPosition;

        /// <summary>
        /// View of the filler with the juice carts.
        /// </summary>
        public Transform PourStagePosition;

        /// <summary>
        /// View of a cart putting its can into the filler.
        /// </summary>
        public Transform PutBoxIntoRobotPosition;

        /// <summary>
        /// View of the conveyor where caps and labels go on.
        /// </summary>
        public Transform PutHatStagePosition;

        /// <summary>
        /// View of the crate the bottles are packed into.
        /// </summary>
        public Transform PackBoxPosition;

        /// <summary>
        /// Switches from the camera showing now (the factory camera, which is hidden) to the
        /// juice camera at the same spot, then moves it to the squeezeCamera's view and field of
        /// view.
        /// </summary>
        public void DoMoveToSqueezeCamera(Camera squeezeCamera)
        {
            Camera current = Camera.main;
            if (current != null && current != JuiceCamera)
            {
                JuiceCamera.transform.position = current.transform.position;
                JuiceCamera.transform.rotation = current.transform.rotation;
                JuiceCamera.fieldOfView = current.fieldOfView;
                current.gameObject.SetActive(false);
            }
            JuiceCamera.gameObject.SetActive(true);
            JuiceCamera.DOFieldOfView(squeezeCamera.fieldOfView, MOVE_TIME);
            MoveTo(squeezeCamera.transform, MOVE_TIME, null);
        }

        /// <summary>
        /// Moves to the fruit view; timeScale scales the move's length (1 is one second).
        /// </summary>
        public void FruitMixCamera(Action callBack, float timeScale)
        {
            MoveTo(FruitMixPosition, MOVE_TIME * timeScale, callBack);
        }

        /// <summary>
        /// Moves to the close view of the squeezer; callBack may be null.
        /// </summary>
        public void FruitMixTwoCamera(Action callBack)
        {
            MoveTo(FruitMixTwoPosition, MOVE_TIME, callBack);
        }

        /// <summary>
        /// Moves from the squeezer to the filler.
        /// </summary>
        public void FruitMixToPourStageCamera(Action callBack)
        {
            MoveTo(PourStagePosition, MOVE_TIME, callBack);
        }

        /// <summary>
        /// Puts the camera at the filler view at once.
        /// </summary>
        public void SkipCameraToPourStage()
        {
            JuiceCamera.transform.DOKill();
            JuiceCamera.transform.position = PourStagePosition.position;
            JuiceCamera.transform.rotation = PourStagePosition.rotation;
        }

        /// <summary>
        /// Moves to the view of a cart putting its can into the filler (half a second).
        /// </summary>
        public void MoveToPutBoxIntoRobotCamera()
        {
            MoveTo(PutBoxIntoRobotPosition, SHORT_MOVE_TIME, null);
        }

        /// <summary>
        /// Moves to the cap and label view (half a second).
        /// </summary>
        public void MoveCameraToPutHatStage()
        {
            MoveTo(PutHatStagePosition, SHORT_MOVE_TIME, null);
        }

        /// <summary>
        /// Moves to the crate view (half a second).
        /// </summary>
        public void PackBoxCameraStage()
        {
            MoveTo(PackBoxPosition, SHORT_MOVE_TIME, null);
        }

        /// <summary>
        /// Hides the juice camera and returns it, so the factory camera can take its view.
        /// </summary>
        public Camera GetPackCameraAndHide()
        {
            JuiceCamera.gameObject.SetActive(false);
            return JuiceCamera;
        }

        /// <summary>
        /// Tweens the juice camera to the marker; a move still running is stopped first.
        /// </summary>
        private void MoveTo(Transform target, float duration, Action callBack)
        {
            Transform cameraTransform = JuiceCamera.transform;
            cameraTransform.DOKill();
            cameraTransform.DORotate(target.eulerAngles, duration).SetEase(Ease.OutSine);
            cameraTransform.DOMove(target.position, duration).SetEase(Ease.OutSine).OnComplete(() =>
            {
                if (callBack != null)
                {
                    callBack();
                }
            });
        }
    }
}
