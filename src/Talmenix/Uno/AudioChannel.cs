using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// One sound a channel was asked to play. Empty when the key has no clip.
    /// </summary>
    public class AudioPlayData
    {
        public readonly string Key;
        public readonly AudioClip Clip;

        /// <summary>
        /// The source playing the clip; null when empty.
        /// </summary>
        public readonly AudioSource Source;

        public AudioPlayData(string key, AudioClip clip, AudioSource source)
        {
            Key = key;
            Clip = clip;
            Source = source;
        }

        public bool IsEmpty
        {
            get { return Clip == null; }
        }

        /// <summary>
        /// The clip's length in seconds; 0 when empty.
        /// </summary>
        public float Length
        {
            get { return Clip == null ? 0f : Clip.length; }
        }
    }

    /// <summary>
    /// A named group of sounds with one volume, played through AudioSources of its own.
    /// </summary>
    public class AudioChannel
    {
        private readonly string _name;
        private readonly AudioPlayMode _mode;
        private readonly List<AudioPlayData> _sounds = new List<AudioPlayData>();
        private GameObject _host;
        private float _volume = 1f;

        public AudioChannel(string name, AudioPlayMode mode)
        {
            _name = name;
            _mode = mode;
        }

        /// <summary>
        /// The volume of every sound on the channel, those playing included.
        /// </summary>
        public float Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = value;
                foreach (AudioPlayData sound in _sounds)
                {
                    if (sound.Source != null)
                    {
                        sound.Source.volume = value;
                    }
                }
            }
        }

        /// <summary>
        /// Plays the clip of key (looping if asked) as the channel's mode allows. A key without a
        /// clip plays nothing and returns an empty result.
        /// </summary>
        public AudioPlayData Play(string key, bool loop)
        {
            AudioClip clip;
            AudioMaster.Clips.TryGetValue(key, out clip);
            if (clip == null)
            {
                return new AudioPlayData(key, null, null);
            }

            DropFinished();
            if (_mode == AudioPlayMode.IgnoreFromSameKey)
            {
                foreach (AudioPlayData playing in _sounds)
                {
                    if (playing.Key == key)
                    {
                        return playing;
                    }
                }
                StopAll();
            }

            if (_host == null)
            {
                _host = new GameObject("AudioChannel " + _name);
                Object.DontDestroyOnLoad(_host);
            }

            AudioSource source = _host.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = loop;
            source.volume = _volume;
            source.Play();

            var sound = new AudioPlayData(key, clip, source);
            _sounds.Add(sound);
            return sound;
        }

        /// <summary>
        /// Stops every sound on the channel.
        /// </summary>
        public void StopAll()
        {
            foreach (AudioPlayData sound in _sounds)
            {
                if (sound.Source != null)
                {
                    sound.Source.Stop();
                    Object.Destroy(sound.Source);
                }
            }
            _sounds.Clear();
        }

        /// <summary>
        /// Forgets the sounds that have ended (or whose source is gone) and removes their sources.
        /// </summary>
        private void DropFinished()
        {
            for (int i = _sounds.Count - 1; i >= 0; i--)
            {
                AudioSource source = _sounds[i].Source;
                if (source == null || !source.isPlaying)
                {
                    if (source != null)
                    {
                        Object.Destroy(source);
                    }
                    _sounds.RemoveAt(i);
                }
            }
        }
    }
}
