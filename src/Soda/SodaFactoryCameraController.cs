/*
 * Animates MainCamera's local position, local rotation and field of view toward those of another
 * camera, which serves only as a stored viewpoint, using DOTween. The field-of-view tween carries
 * the side effects: each update copies its value to DragObjectCamera so both cameras stay matched,
 * and its completion fires the caller's callback. TweenCameraPath chains several of these tweens
 * through delays, and StopTween kills all of them.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace Soda
{
	public class SodaFactoryCameraController :  Singleton<SodaFactoryCameraController> {

		public Camera MainCamera;

		public Camera DragObjectCamera;

		// Use this for initialization
		void Start () 
		{
		
		}
		
		// Update is called once per frame
		void Update () 
		{
		
		}

		/// <summary>
		/// All three tweens last 1 s, so the callback on the field-of-view tween fires as the move
		/// and the rotation also end.
		/// </summary>
		public void TweenCamera(Camera targetCamera, Action endCallback = null)
		{
			MainCamera.transform.DOLocalMove(targetCamera.transform.localPosition,1f);
			MainCamera.transform.DOLocalRotate(targetCamera.transform.localEulerAngles,1f);
			MainCamera.DOFieldOfView(targetCamera.fieldOfView,1f).OnUpdate(()=>{DragObjectCamera.fieldOfView = MainCamera.fieldOfView;}).OnComplete(()=>{if (endCallback !=null) {endCallback();}});

		}

		public void TweenCamera(Camera targetCamera, float douration, float delay, Action endCallback = null)
		{
			MainCamera.transform.DOLocalMove(targetCamera.transform.localPosition,douration).SetDelay(delay);
			MainCamera.transform.DOLocalRotate(targetCamera.transform.localEulerAngles,douration).SetDelay(delay);
			MainCamera.DOFieldOfView(targetCamera.fieldOfView,douration).SetDelay(delay).OnUpdate(()=>{DragObjectCamera.fieldOfView = MainCamera.fieldOfView;}).OnComplete(()=>{if (endCallback !=null) {endCallback();}});

		}

		/// <summary>
		/// Splits douration among the legs in proportion to their lengths, and measures the first
		/// leg from this controller's own transform. Example: legs of 2 and 6 units with douration
		/// 4 give 1 s and 3 s, and the second leg starts after a 1 s delay. Only the last leg gets
		/// endCallback. With a single camera, that one leg takes the final branch and gets the
		/// callback with no delay.
		/// </summary>
		public void TweenCameraPath(Camera[] targetCameras,float douration, Action endCallback = null)
		{
			float[] durations = new float[targetCameras.Length];
			float[] distances =  new float[targetCameras.Length];

			float totalDistance = 0f;

			for (int i = 0; i < distances.Length; i++) {
				if (i==0)
				{
					distances[i] = Vector3.Distance(transform.localPosition, targetCameras[i].transform.localPosition);
				}
				else
				{
					distances[i] = Vector3.Distance(targetCameras [i - 1].transform.localPosition, targetCameras [i].transform.localPosition);

				}
				totalDistance += distances [i];
			}

			float delay = 0f;
			for (int i = 0; i < durations.Length; i++) {
				durations [i] = distances [i] / totalDistance * douration;

				if (i == 0 && durations.Length > 1) {
					TweenCamera (targetCameras[i], durations [i], 0);
				} else if (i < durations.Length - 1) {
					// Each leg waits for all the earlier legs, so the legs follow one another.
					TweenCamera (targetCameras[i], durations [i], delay);
				} else {
					TweenCamera (targetCameras[i], durations [i], delay, endCallback);

				}
				delay += durations [i];
			}
		}
			

		/// <summary>
		/// Kills the tweens without completing them, so pending OnComplete callbacks, including a
		/// path's endCallback, do not run. Legs still waiting on their delay are killed as well.
		/// </summary>
		public void StopTween()
		{
			MainCamera.transform.DOKill();
			MainCamera.DOKill();
		}
	}
}
