/*
 * Extends Animator[] with the same names and parameters as the single-Animator methods, so a group
 * of animators can be driven as one, for example anims.SetTrigger("Hit"). Each method walks the
 * array in index order and forwards its arguments unchanged; there is no shared state and no call
 * order to keep. An empty array does nothing, a null array throws when the loop starts, and if one
 * element throws, those before it have already changed.
 */
using UnityEngine;

namespace Talmenix
{
    public static class AnimatorExtensions
    {
        /// <summary>
        /// CrossFade takes the transition length as a fraction of the state, so 0.25 means a
        /// quarter of that state's length on each animator.
        /// </summary>
        public static void CrossFade(this Animator[] anims, string stateName, float transitionDuraiton, int layer = 0, float normalizedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.CrossFade(stateName, transitionDuraiton, layer, normalizedTime);
            }
        }

        /// <summary>
        /// Hash overloads take an id from Animator.StringToHash, so a reused id spares hashing the
        /// name for every animator.
        /// </summary>
        public static void CrossFade(this Animator[] anims, int stateNameHash, float transitionDuraiton, int layer = 0, float normalizedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.CrossFade(stateNameHash, transitionDuraiton, layer, normalizedTime);
            }
        }

        /// <summary>
        /// Here transitionDuration is in seconds, so 0.25 is a quarter second on every animator
        /// whatever its clip length.
        /// </summary>
        public static void CrossFadeInFixedTime(this Animator[] anims, string stateName, float transitionDuration, int layer = 0, float normalizedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.CrossFadeInFixedTime(stateName, transitionDuration, layer, normalizedTime);
            }


        }

        public static void CrossFadeInFixedTime(this Animator[] anims, int stateNameHash, float transitionDuration, int layer = 0, float normalizedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.CrossFadeInFixedTime(stateNameHash, transitionDuration, layer, normalizedTime);
            }


        }


        /// <summary>
        /// normalizedTime sets the start point as a fraction of the state, 0 the beginning and 0.5
        /// the middle; layer 0 is the base layer.
        /// </summary>
        public static void Play(this Animator[] anims, int stateNameHash, int layer = 0, float normalizedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.Play(stateNameHash, layer, normalizedTime);
            }
        }

        public static void Play(this Animator[] anims, string stateName, int layer = 0, float normalizedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.Play(stateName, layer, normalizedTime);
            }
        }

        /// <summary>
        /// fixedTime is the start offset in seconds, so 1.5 starts each animator one and a half
        /// seconds into the state.
        /// </summary>
        public static void PlayInFixedTime(this Animator[] anims, int stateNameHash, int layer = 0, float fixedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.PlayInFixedTime(stateNameHash, layer, fixedTime);
            }
        }

        public static void PlayInFixedTime(this Animator[] anims, string stateName, int layer = 0, float fixedTime = 0)
        {
            foreach (var anim in anims)
            {
                anim.PlayInFixedTime(stateName, layer, fixedTime);
            }
        }

        /// <summary>
        /// Clears a trigger that was set but not yet used by a transition, so it cannot fire later
        /// on any animator.
        /// </summary>
        public static void ResetTrigger(this Animator[] anims, string name)
        {
            foreach (var anim in anims)
            {
                anim.ResetTrigger(name);
            }
        }

        public static void ResetTrigger(this Animator[] anims, int id)
        {
            foreach (var anim in anims)
            {
                anim.ResetTrigger(id);
            }
        }

        /// <summary>
        /// Setters write the same value to every animator; one lacking the parameter only gets a
        /// Unity warning and the loop goes on.
        /// </summary>
        public static void SetBool(this Animator[] anims, string name, bool value)
        {
            foreach (var anim in anims)
            {
                anim.SetBool(name, value);
            }
        }

        public static void SetBool(this Animator[] anims, int id, bool value)
        {
            foreach (var anim in anims)
            {
                anim.SetBool(id, value);
            }
        }

        public static void SetFloat(this Animator[] anims, string name, float value)
        {
            foreach (var anim in anims)
            {
                anim.SetFloat(name, value);
            }
        }

        public static void SetFloat(this Animator[] anims, int id, float value)
        {
            foreach (var anim in anims)
            {
                anim.SetFloat(id, value);
            }
        }

        public static void SetInteger(this Animator[] anims, string name, int value)
        {
            foreach (var anim in anims)
            {
                anim.SetInteger(name, value);
            }
        }

        public static void SetInteger(this Animator[] anims, int id, int value)
        {
            foreach (var anim in anims)
            {
                anim.SetInteger(id, value);
            }
        }

        public static void SetTrigger(this Animator[] anims, string name)
        {
            foreach (var anim in anims)
            {
                anim.SetTrigger(name);
            }
        }

        public static void SetTrigger(this Animator[] anims, int id)
        {
            foreach (var anim in anims)
            {
                anim.SetTrigger(id);
            }
        }
    }
}
