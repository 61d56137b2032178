/*
 * Moves this object along the PathPoints positions over 3 s while the camera follows CameraPath,
 * also over 3 s. Both Animators' "Move" bools are true for the trip and set to false when the path
 * ends, after which the optional callback runs.
 */
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    public class SodaFactorySellQiQi : MonoBehaviour
    {
        public Transform[] PathPoints;
        public Camera[] CameraPath;
        public Animator QiQiAnimator;
        public Animator CartAnimator;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void MoveToCheckstand(System.Action callback)
        {
            Singleton<SodaFactoryCameraController>.Instance.TweenCameraPath(CameraPath, 3, null);
            Vector3[] path = new Vector3[PathPoints.Length];
            for (int i = 0; i < PathPoints.Length; i++)
            {
                path[i] = PathPoints[i].position;
            }

            // SetLookAt is chained after OnComplete but applies to the same tween, turning the
            // object to face slightly ahead along the path.
            transform.DOPath(path, 3, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(()=> 
            {
                QiQiAnimator.SetBool("Move", false);
                CartAnimator.SetBool("Move", false);
                if (callback != null)
                    callback();
            }).SetLookAt(0.01f);

            // Set right after the tween starts, so both Animators begin moving in the same frame.
            QiQiAnimator.SetBool("Move", true);
            CartAnimator.SetBool("Move", true);
        }
    }
}
