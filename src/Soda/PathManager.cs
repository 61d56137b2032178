using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Soda
{
    /// <summary>
    /// Drives a fruit cart along the path to the squeezer and calls back when it arrives.
    /// </summary>
    public class PathManager : MonoBehaviour
    {
        /// <summary>
        /// The way points after the cart's own position, in order; the last is where it stops.
        /// </summary>
        public Transform[] PathPoints;

        /// <summary>
        /// Seconds the whole path takes.
        /// </summary>
        public float Duration = 3f;

        /// <summary>
        /// Sends the cart along PathPoints, turned to face its way, and calls CallBack on
        /// arrival.
        /// </summary>
        public void Init(Transform car, UnityAction CallBack)
        {
            Vector3[] path = new Vector3[PathPoints.Length];
            for (int i = 0; i < PathPoints.Length; i++)
            {
                path[i] = PathPoints[i].position;
            }
            car.DOPath(path, Duration, PathType.CatmullRom, PathMode.Full3D)
                .SetEase(Ease.Linear)
                .SetLookAt(0.01f)
                .OnComplete(() =>
                {
                    CallBack();
                });
        }
    }
}
