/*
 * Scrolls the conveyor material's texture offset along x with DOTween so the belt appears to move.
 * Run and Stop share the one _conveyorTweener, so a new run or a stop replaces whatever tween is
 * current.
 */
using UnityEngine;
using DG.Tweening;

namespace Soda
{
	public class SodaFactoryConveyorController : MonoBehaviour 
	{

		public Material ConveyorMaterial;

		private Vector2 _materialOffset;
		
		private Tweener _conveyorTweener;



		// Use this for initialization
		void Start () 
		{
		
		}
		
		// Update is called once per frame
		void Update () 
		{
		
		}

		/// <summary>
		/// Run.启动传送带
		/// </summary>
		/// <param name="speed">传送带速度</param>
		public void Run(float speed = 0.3f, bool needSound = true)
		{
            if (_conveyorTweener != null)
            {
                _conveyorTweener.Kill();
            }

			if (needSound)
			{
				SoundPlayManager.PlayEffectSound(SodaEffectSounds.传送带走动);
			}

			_materialOffset = ConveyorMaterial.mainTextureOffset;

			// The first leg only finishes the current cycle, so a restart resumes where Stop left
			// the belt. Example: offset.x 0.4 and speed 0.3 give 0.6 / 0.3 = 2 s, then each full
			// loop takes 1 / 0.3 ≈ 3.3 s.
			float remainMove = 1f - _materialOffset.x;

			float remainDouration = remainMove/speed;

			_conveyorTweener = ConveyorMaterial.DOOffset(new Vector2(1f,0f),remainDouration).SetEase(Ease.Linear);

			// Killing the first leg before it ends skips this callback, so Stop during that leg
			// also keeps the endless loop from starting.
			_conveyorTweener.OnComplete(()=>
			    {
					ConveyorMaterial.mainTextureOffset = Vector2.zero;
					_conveyorTweener = ConveyorMaterial.DOOffset(new Vector2(1f,0f),1f/speed).SetEase(Ease.Linear);
					_conveyorTweener.SetLoops(-1,LoopType.Restart);
			    });
		}

		/// <summary>
		/// Stop.停止传送带
		/// </summary>
		public void Stop()
		{
			if (_conveyorTweener !=null)
			{
				_conveyorTweener.Kill();
			}
		}

		/// <summary>
		/// Kills the tween before resetting the offset so that no running tween overwrites the
		/// zero.
		/// </summary>
		void OnDestroy()
		{
			Stop();
			ConveyorMaterial.mainTextureOffset = Vector2.zero;
		}
	}
}
