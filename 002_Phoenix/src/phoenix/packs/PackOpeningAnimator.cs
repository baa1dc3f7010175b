using System;
using UnityEngine;

namespace phoenix.packs
{
    /// The animator controller that opens the packs of one set.
    [Serializable]
    public class PackOpeningAnimator
    {
        /// <summary>
        /// One entry per set; the set number picks the controller.
        /// </summary>
        public int SetNumber;
        public RuntimeAnimatorController AnimatorController;
    }
}
