/*
 * Pins a ScrollRect's vertical normalized position to a fixed value for a set number of frames
 * after Start. The value is re-applied once per frame, so layout changes in those first frames
 * cannot move it.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;
using UnityEngine.UI;


using phoenix.attributes;
using phoenix.advancedCampaign;

namespace phoenix
{
    [RequireComponent(typeof(ScrollRect))]
    public class ForceScrollRectStartPosition : MonoBehaviour
    {
        [SerializeField]
        float forceNormYPos;

        [SerializeField]
        int numFramesToForce = 3;

        public ScrollRect ScrollRect
        {
            get { return GetComponent<ScrollRect>(); }
        }

        void Start()
        {
            StartCoroutine(doForce());
        }

        IEnumerator doForce()
        {
            // With numFramesToForce at 0 or below the loop never runs and the position is left
            // untouched; the default 3 covers the first three frames.
            for (int i = 0; i < numFramesToForce; i++)
            {
                this.ScrollRect.verticalNormalizedPosition = forceNormYPos;
                yield return null;
            }
        }
    }
}
