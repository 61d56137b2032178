/*
 * Groups particle systems that are played together, optionally after a delay, then stopped, with
 * the object deactivated after a further wait. Two coroutine handles hold the pending delayed play
 * and the pending hide, and each new Play or Stop cancels earlier pending work so that quick
 * successive calls don't conflict. Callers pair Play with a later Stop, and Play must come first
 * because it cancels any hide already scheduled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Soda
{
	public class SodaFactoryEffectItem : MonoBehaviour {

		public ParticleSystem[] Particles;
        Coroutine _delayStopCortine;
        Coroutine _delayPlayCortine;

        public void Play(float delay = 0)
		{
			this.gameObject.SetActive(true);

            if (_delayStopCortine != null)
            {
                StopCoroutine(_delayStopCortine);
            }

            if (_delayPlayCortine != null)
            {
                StopCoroutine(_delayPlayCortine);
            }

            // With a delay, the particles are stopped now so nothing shows until DelayPlayEffect
            // starts them.
            if (delay > 0)
            {
                for (int i = 0; i < Particles.Length; i++)
                {
                    Particles[i].Stop();
                }

                _delayPlayCortine = StartCoroutine(DelayPlayEffect(delay));
            }
            else
            {
                for (int i = 0; i < Particles.Length; i++)
                {
                    Particles[i].Play();
                }
            }


		}

        IEnumerator DelayPlayEffect(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            for (int i = 0; i < Particles.Length; i++)
            {
                Particles[i].Play();
            }

        }

		public void Stop(float delay, float disableTime)
		{

			if (_delayStopCortine != null)
			{
				StopCoroutine(_delayStopCortine);
			}
			// StartCoroutine needs an active object, so Stop on an inactive item does nothing.
			if (this.gameObject.activeSelf)
			{
				_delayStopCortine = StartCoroutine(HideObject(delay,disableTime));
			}


		}

		public void Stop(float disableTime = 1)
		{

			if (_delayStopCortine != null)
			{
				StopCoroutine(_delayStopCortine);
			}

			if (this.gameObject.activeSelf)
			{
				_delayStopCortine = StartCoroutine(HideObject(0f, disableTime));
			}
		}

		/// <summary>
		/// Cancels a play that is still waiting, so the particles cannot start again after being
		/// stopped. Example: Stop(1, 1) stops the particles after 1 s and deactivates the object 1
		/// s later, which also ends any coroutine running on it.
		/// </summary>
		IEnumerator HideObject(float delay, float disableTime)
		{
			yield return new WaitForSeconds(delay);

            if (_delayPlayCortine != null)
            {
                StopCoroutine(_delayPlayCortine);
            }

			for (int i = 0; i < Particles.Length; i++)
			{
				Particles[i].Stop();
			}

			yield return new WaitForSeconds(disableTime);

			this.gameObject.SetActive(false);
		}

	}
}
