/*
 * Shows a win-streak toaster and draws its chest and check-mark slots. StreakToaster.Show
 * instantiates the prefab under this transform only when the game-completed message has streak
 * data. The title key depends on the game type, with "Versus" giving the ranked title and anything
 * else the casual one. Update keeps the toaster as the last sibling so it draws above the other
 * children. StreakRenderer reads the resulting StreakData and fills its chest renderers and
 * check-mark animators.
 */
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.session;
using phoenix.data.basic;
using phoenix.dailyQuests;
using phoenix.match.notifications;
using UnityEngine;


namespace phoenix
{
    public class StreakToaster : MonoBehaviour
    {
        const string RANKEDWIN = "toaster.rankedwin.title";
		const string CASUALWIN = "toaster.casualwin.title";

        [SerializeField]
        SubscriptionProvider prefab;

        SubscriptionProvider instance;

        /// <summary>
        /// Each call with streak data creates a new instance and overwrites the reference, so
        /// Update only tracks the newest toaster.
        /// </summary>
        public void Show(PhoenixGameCompleted message)
        {
            if (message.StreakData != null)
            {
                instance = GameObject.Instantiate<SubscriptionProvider>(prefab);
                instance.transform.SetParent(transform, false);
				string locCode = message.GameType.Equals("Versus") ? RANKEDWIN : CASUALWIN;
                instance.Data = new DataComposition
                (
                    new LocalizedDescription(new LocalizableText(locCode)),
                    new StreakData(message.StreakData)
                );
            }
        }

        void Update()
        {
            // In Unity UI the last sibling renders on top. The check compares against childCount -
            // 1 to avoid calling SetAsLastSibling on every frame.
            if (instance != null && instance.transform.GetSiblingIndex() != transform.childCount - 1)
            {
                // if the toaster is not the latest sibling, keep it that way.
                instance.transform.SetAsLastSibling();
            }
        }
    }

    public class StreakRenderer : Subscriber<StreakData>
    {
        [SerializeField]
        SubscriptionProvider[] winRenderers;
        
        [SerializeField]
        Animator[] checkAnimator = new Animator[0];
        
        protected override void modelChanged()
        {
            // Shows one renderer per configuration entry. For example, with 3 renderers and 2
            // entries, renderers 0 and 1 are shown with chest images and renderer 2 is hidden.
            // Entries beyond the renderer count are ignored.
            for (int i = 0; i < winRenderers.Length; i++)
            {
                winRenderers[i].gameObject.SetActive(Model.Configuration.Count > i);
                if (Model.Configuration.Count > i)
                {
                    winRenderers[i].Data = new DataComposition(new BasicImage(getImageName(i)));
                }
            }

            // checkAnimator must hold at least Progress entries. For Progress 3, indexes 0 and 1
            // get the "CheckMarkDefaultOn" trigger, and index 2, the newest check, gets the
            // "CheckMarkOn" bool.
            for (int i = 0; i < model.Progress; i++)
            {
                if (i < model.Progress - 1)
                {
                    checkAnimator[i].SetTrigger("CheckMarkDefaultOn");
                }
                else
                {
                    checkAnimator[i].SetBool("CheckMarkOn", true);
                }
            }
        }

        /// <summary>
        /// Maps a configuration entry to an image name. For example, "Silver" gives
        /// "reward-chest-silver", "PhoenixBux" gives "reward-chest-entitlement" and any unlisted
        /// value gives "reward-chest-default".
        /// </summary>
        private string getImageName(int index)
        {
			string imageName = "reward-chest-";
            switch(Model.Configuration[index])
            {
                case "Bronze":
					imageName += "bronze";
                    break;
                case "Silver":
					imageName += "silver";
                    break;
                case "PhoenixBux":
					imageName += "entitlement";
                    break;
                default:
					imageName += "default";
                    break;
            }
			return imageName;
        }
    }
}
