using System;
using UnityEngine;

namespace solnerex.core.tips.data
{
    /// The icon shown with the tips whose event names it.
    [Serializable]
    public class TipIcon
    {
        public string Name;

        public Sprite Sprite;
    }
}
