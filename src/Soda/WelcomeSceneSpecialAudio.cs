/*
 * Plays one clip that survives the scene change, then destroys its own object once the clip's
 * length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soda
{
    public class WelcomeSceneSpecialAudio : MonoBehaviour
    {
        public AudioSource SpecialAudio;

        void Start()
        {
            // Kept alive so the clip keeps playing after DelayEnterScene loads the next scene.
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {

        }

        public void Play()
        {
            SpecialAudio.Play();
            StartCoroutine(DelayDestory(SpecialAudio.clip.length));
        }

        IEnumerator DelayDestory(float delay)
        {
            yield return new WaitForSeconds(delay);
            Destroy(gameObject);
        }
    }
}
