using System;

namespace Soda
{
    /// <summary>
    /// Plays the spoken guide lines of the juice line through SoundPlayManager. A line is named
    /// by its SodaGuideSounds member name; an empty name plays nothing.
    /// </summary>
    public class GuideSound : Singleton<GuideSound>
    {
        /// <summary>
        /// Line played each time a bottle has been filled and is carried on.
        /// </summary>
        public string AfterPourIntoBottleSound;

        /// <summary>
        /// Line played when the juice cans are ready to be put into the filler.
        /// </summary>
        public string BeforePourIntoBottleSound;

        /// <summary>
        /// Line played when the bottles are ready to be packed into the crate.
        /// </summary>
        public string BeginPackBoxGuideSound;

        public void PlayAfterPourIntoBottleSound()
        {
            PlayGuideSound(AfterPourIntoBottleSound);
        }

        public void PlayBeforePourIntoBottle()
        {
            PlayGuideSound(BeforePourIntoBottleSound);
        }

        public void PlayBeginPackBoxGuideSound()
        {
            PlayGuideSound(BeginPackBoxGuideSound);
        }

        /// <summary>
        /// Plays the guide line whose SodaGuideSounds name is soundName, e.g. a fruit's name when
        /// the fruit is picked up.
        /// </summary>
        public void PlayGuideSound(string soundName)
        {
            if (string.IsNullOrEmpty(soundName))
            {
                return;
            }
            SoundPlayManager.PlayGuideSound((SodaGuideSounds)Enum.Parse(typeof(SodaGuideSounds), soundName));
        }
    }
}
