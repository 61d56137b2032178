/*
 * Provides static wrappers over audio channels created once in Awake. Background music, guide
 * voice lines and effect sounds are played by key, and guide and effect clips are addressed by the
 * description text of their enum value. The delayed overloads run coroutines on the singleton
 * instance, so that instance must exist and stay active. Background volume changes fade over 0.2 s
 * with DOVirtual.Float.
 */
using DG.Tweening;
using Talmenix.Uno;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soda
{
    public class SoundPlayManager : Singleton<SoundPlayManager>
    {
        /// <summary>
        /// The channels are static so they outlive the instance. Awake creates only those still
        /// null, so a later instance reuses them.
        /// </summary>
        static AudioChannel voice;
        static AudioChannel sfx;
        static AudioChannel bgm;
        static AudioChannel looper;
        static AudioChannel guide;
        static AudioChannel longFx;
        public string backgroundAudioKey;
        public string sellBackgroundAudioKey;


        protected override void Awake()
        {
            base.Awake();
            if (voice == null)
            {
                voice = AudioMaster.Create("voice", null, AudioPlayMode.IgnoreFromSameKey);
            }

            if (sfx == null)
            {
                sfx = AudioMaster.Create("sfx", null, AudioPlayMode.Multiple);
            }

            if (bgm == null)
            {
                bgm = AudioMaster.Create("bgm", null, AudioPlayMode.IgnoreFromSameKey);
            }

            if (looper == null)
            {
                looper = AudioMaster.Create("looper", null, AudioPlayMode.IgnoreFromSameKey);
            }

            if (guide == null)
            {
                guide = AudioMaster.Create("guide", null, AudioPlayMode.IgnoreFromSameKey);
            }

            if (longFx == null)
            {
                longFx = AudioMaster.Create("longFx", null, AudioPlayMode.Multiple);
            }
        }

        public static void PlayBackgroundSound()
        {
            bgm.Play(Singleton<SoundPlayManager>.Instance.backgroundAudioKey, true);
        }

		public static void PlaySellBackgroundSound()
		{
			bgm.Play (Singleton<SoundPlayManager>.Instance.sellBackgroundAudioKey, true);
		}

		public static void SetBackgroundSoundVolume(float volume)
		{
			DOVirtual.Float(bgm.Volume, volume, 0.2f, (val) =>
				{
					bgm.Volume = val;
				});
		}

		public static void StopBackgroundSound()
		{
			// The fade ends with bgm.Volume at zero, and only then does StopAll run.
			DOVirtual.Float (bgm.Volume, 0f, 0.2f, (val) =>
				{
					bgm.Volume = val;
				}).OnComplete(()=>{bgm.StopAll();});
		}

		/// <summary>
		/// Returns the clip length, or 0 when nothing was played; StartGame waits this many
		/// seconds.
		/// </summary>
		public static float PlayGuideSound(SodaGuideSounds guideSound)
		{
			var data = guide.Play("am://Voice/" + guideSound.GetEnumDescription (),false);

			if (data.IsEmpty)
			{
				return 0;
			}


			return data.Length;
		}

		public static void PlayGuideSound(SodaGuideSounds guideSound, float delay)
		{
			// The delay is counted by the instance's coroutine, so deactivating the instance
			// cancels the sound.
			Singleton<SoundPlayManager>.Instance.StartCoroutine (Singleton<SoundPlayManager>.Instance.DelayPlayGuideSound (guideSound, delay));
		}
		IEnumerator DelayPlayGuideSound(SodaGuideSounds guideSound, float delay)
		{
			yield return new WaitForSeconds (delay);
			PlayGuideSound (guideSound);
		}

		public static float PlayEffectSound(SodaEffectSounds effectSound)
		{
			// Effect sounds share the guide channel with voice lines and differ only in the Sfx
			// key path.
			var data = guide.Play ("am://Sfx/" + effectSound.GetEnumDescription (),false);

			if (data.IsEmpty)
			{
				return 0;
			}


			return data.Length;
		}
			
		public static void PlayEffectSound(SodaEffectSounds effectSound, float delay)
		{
			Singleton<SoundPlayManager>.Instance.StartCoroutine (Singleton<SoundPlayManager>.Instance.DelayPlayEffectSound (effectSound, delay));
		}

		IEnumerator DelayPlayEffectSound(SodaEffectSounds effectSound, float delay)
		{
			yield return new WaitForSeconds (delay);
			PlayEffectSound (effectSound);
		}

		public static void PlayLoopEffectSound(SodaEffectSounds effectSound)
		{
			guide.Play ("am://Sfx/" + effectSound.GetEnumDescription (), true);
		}

		/// <summary>
		/// StopAll on guide ends every clip on that channel, including voice lines and one-shot
		/// effects, not only the looping one.
		/// </summary>
		public static void StopLoopEffectSound()
		{
			guide.StopAll ();
		}

		/// <summary>
		/// Long effects loop on their own channel, so StopLongEffectSound ends them without
		/// touching guide.
		/// </summary>
		public static void PlayLongEffectSound(SodaEffectSounds effectSound)
		{
			longFx.Play ("am://Sfx/" + effectSound.GetEnumDescription (), true);
		}

		public static void StopLongEffectSound()
		{
			longFx.StopAll ();
		}
    }
}
