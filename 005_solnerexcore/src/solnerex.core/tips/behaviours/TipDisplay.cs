using UnityEngine;

namespace solnerex.core.tips.behaviours
{
    /// The scene's tip banner: whether it is showing a tip now.
    public class TipDisplay : MonoBehaviour
    {
        [SerializeField]
        GameObject banner;

        public bool IsDisplaying
        {
            get { return banner != null && banner.activeInHierarchy; }
        }
    }
}
