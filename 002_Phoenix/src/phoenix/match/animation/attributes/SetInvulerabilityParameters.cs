/*
 * Mirrors an InvulerabilityData model onto Animator bool parameters named "InvulerableTo" followed
 * by each Invulnerability value's name. Awake fills the shared static hash table and then keeps,
 * for this instance, only the values whose hash matches a parameter the animator declares.
 * dirtyUpdate sets each of those bools to whether the model contains that value.
 */
using UnityEngine;
using System.Collections.Generic;
using solnerex.core;
using phoenix.cards;
using phoenix.demoMode;
using phoenix.enums;

namespace phoenix.match.animation.attributes
{
    public sealed class SetInvulerabilityParameters : VersionedSubscriber<InvulerabilityData>
    {
        private static Dictionary<Invulnerability,int> hashes = new Dictionary<Invulnerability, int>();
        private Animator animator = null;
        private List<Invulnerability> animatorParams = null;

        private void initHashes(Animator animator)
        {
            // The table is static, so only the first instance to reach this point fills it; later
            // instances reuse it and only build their own filtered list.
            if(hashes.Count == 0)
            {
                var allValues = EnumUtil.Values<Invulnerability>();
                foreach(var value in allValues)
                {
                    var hash = Animator.StringToHash("InvulerableTo" + EnumUtil.GetName(value));
                    hashes.Add(value,hash);
                }
            }

            var parameters = animator.parameters;
            animatorParams = new List<Invulnerability>();
            foreach (var keyValuePair in hashes)
            {
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].nameHash == keyValuePair.Value)
                    {
                        animatorParams.Add(keyValuePair.Key);
                        break;
                    }
                }
            }
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
            initHashes(animator);
        }

        protected override void dirtyUpdate()
        {
            foreach (var kvp in animatorParams)
            {
                animator.SetBool(hashes[kvp],model.Contains(kvp));
            }
        }
    }
}
