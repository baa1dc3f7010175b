/*
 * Feeds an Animator float parameter with a fresh random value at a fixed interval, and disables
 * itself in Awake when the animator lacks that parameter.
 */
using UnityEngine;
using System;
using solnerex.core.animation;

namespace phoenix.animation
{
    [RequireComponent(typeof(Animator))]
    class DiceRoll : MonoBehaviour
    {
        public string ParameterName = "Random";
        public float multiplier = 1.0f;
        public float interval;

        private Animator animator;
        private int RandomKey;

        private float nextRoll;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            // The hash is taken once here, so changing ParameterName after Awake has no effect.
            RandomKey = Animator.StringToHash(ParameterName);
            
            //Checks to see if the animator contains the specified parameter.
            if (!animator.HasProperty(RandomKey))
            {
                Debug.LogWarningFormat("DiceRoll is attached to an animator that has no '{0}' parameter.", ParameterName);
                enabled = false;
            }

        }

        void Update()
        {
            //Checks to see if a new random number should be generated.
            if (Time.time >= nextRoll)
            {
                // UnityEngine.Random.value lies in [0, 1], so the parameter ranges over [0,
                // multiplier]; a multiplier of 4 gives values up to 4.
                float random = UnityEngine.Random.value * multiplier;
                animator.SetFloat(RandomKey, random);
                // nextRoll starts at 0, so the first Update always rolls, and an interval of 0 or
                // less rolls every frame.
                nextRoll = Time.time + interval;
            }
        }
    }
}
