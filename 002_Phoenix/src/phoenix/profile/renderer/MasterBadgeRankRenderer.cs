/*
 * Shows the master rank from the sibling MasterBadgeRankProvider in the attached Text. The rank
 * can optionally be wrapped in a localized format string. A missing provider or a rank of zero or
 * below clears the text.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.data.league;

namespace phoenix.profile.renderer
{
    [RequireComponent(typeof(Text))]
    [RequireComponent(typeof(MasterBadgeRankProvider))]
    class MasterBadgeRankRenderer : VersionedView<MasterBadgeRankProvider>
    {
        [Tooltip("Optional loc key that will be formatted with the rank to show more than just the rank number")]
        [SerializeField]
        private string formatLocKey = string.Empty;

        protected override void Start()
        {
            base.Start();
            // The model is taken from the same GameObject after base.Start has run, which
            // RequireComponent guarantees is present.
            Model = GetComponent<MasterBadgeRankProvider>();
        }

        protected override void dirtyUpdate()
        {
            if(Model == null || Model.Rank <= 0)
            {
                setText(string.Empty);
                return;
            }
            setText(Model.RankString);
        }

        private void setText(string text)
        {
            // The localized string is used as a format with the rank as {0}. Empty text skips
            // formatting, so a cleared rank leaves the label blank instead of showing the bare
            // format string.
            if (formatLocKey != string.Empty && text != string.Empty)
            {
                GetComponent<Text>().text = string.Format(L.LT(formatLocKey), text);
            }
            else
            {
                GetComponent<Text>().text = text;
            }
        }
    }
}
