using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// How a channel treats a new sound while others play.
    /// </summary>
    public enum AudioPlayMode
    {
        /// <summary>
        /// One sound at a time: asking for the key that is playing leaves it playing (no
        /// restart); asking for another key stops the current sound first.
        /// </summary>
        IgnoreFromSameKey,

        /// <summary>
        /// Every request plays alongside the sounds already playing.
        /// </summary>
        Multiple,
    }

    /// <summary>
    /// Makes the sound channels and holds the audio clips they play.
    /// </summary>
    public static class AudioMaster
    {
        /// <summary>
        /// The audio clips by key (e.g. "am://Voice/name"). Audio is engine asset data and none
        /// ships with the code, so the table starts empty and every key plays as empty; a host or
        /// test adds the clips it wants played.
        /// </summary>
        public static readonly Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();

        /// <summary>
        /// A new channel. Its sources live on a root object kept across scene loads; every caller
        /// passes no parent.
        /// </summary>
        public static AudioChannel Create(string name, Transform parent, AudioPlayMode mode)
        {
            return new AudioChannel(name, mode);
        }
    }
}
