/*
 * Base for a machine step that walks the shared camera through the CameraPoints array and can nag
 * the player with a repeating tip. StartMachine resets the index and tweens to the first point.
 * Each TweenCameraToNextPosition advances one point, and TweenCameraEnd clears the tweening flag
 * when a tween completes. Subclasses set _tipAction and _stopTipAction; StartTip then runs the tip
 * on a timer until StopTip or StopMachine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Soda
{
	public class SodaMachineBase : MonoBehaviour
	{
		private void Start()
		{
		}

		private void Update()
		{
		}

		public virtual void InitMachine()
		{
			this._currentCameraPointIndex = 0;
		}

		public virtual void StartMachine()
		{
			this.InitMachine();
			this._isTweeningCamera = true;
			// CameraPoints must have at least one entry.
			Singleton<SodaFactoryCameraController>.Instance.TweenCamera(this.CameraPoints[this._currentCameraPointIndex], this.TweenCameraEnd);
		}

		public void TweenCameraToNextPosition()
		{
			// There is no bounds check, so callers must not step past the last entry of
			// CameraPoints.
			this._currentCameraPointIndex++;
			Singleton<SodaFactoryCameraController>.Instance.TweenCamera(this.CameraPoints[this._currentCameraPointIndex], this.TweenCameraEnd);
		}

		public virtual void StopMachine()
		{
			this.StopTip();
		}

		protected virtual void TweenCameraEnd()
		{
			this._isTweeningCamera = false;
		}

		public void StartTip()
		{
			// Restarting cancels the previous timer, so only one tip loop runs at a time.
			if (this._tipCoroutine != null)
			{
				base.StopCoroutine(this._tipCoroutine);
			}
			if (this._tipAction != null)
			{
				this._tipCoroutine = base.StartCoroutine(this.TipProgress());
			}
		}

		private IEnumerator TipProgress()
		{
			// Loops until StopCoroutine is called. The first tip comes after one full interval,
			// e.g. 5 s, and then every 5 s after that.
			if (this._tipAction != null)
			{
				for (;;)
				{
					yield return new WaitForSeconds(this._tipIntervalTime);
					this._tipAction();
				}
			}
			yield break;
		}

		public void StopTip()
		{
			if (this._tipCoroutine != null)
			{
				base.StopCoroutine(this._tipCoroutine);
			}
			if (this._stopTipAction != null)
			{
				this._stopTipAction();
			}
			// _stopTipAction runs once and is then cleared, while _tipAction is kept so StartTip
			// can start the loop again.
			this._stopTipAction = null;
		}

		[Header("设备类型")]
		public Machine MachineType;

		[Header("相机路径")]
		public Camera[] CameraPoints;

		protected Coroutine _tipCoroutine;

		protected int _currentCameraPointIndex;

		protected bool _isTweeningCamera;

		protected Action _tipAction;

		protected Action _stopTipAction;

		protected float _tipIntervalTime = 5f;
	}
}
