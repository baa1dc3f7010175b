/*
 * Every frame, sets the target object active or inactive from tutorial, sideboarding and
 * matchmaking state.
 */
using solnerex.core;
using solnerex.core.matchmaking;
using phoenix;
using phoenix.advancedCampaign;
using UnityEngine;

namespace phoenix.projects.phoenix.UI.globalNav {
	public class PhoenixDisableObject : MonoBehaviour {
		
		public bool hideWhileSideboarding = true;
		public bool disableWhileInQueue = true;
        public bool disableWhileInTutorial = true;
		public GameObject target;

        private MatchmakingProvider matchmaking;
        private AdvancedCampaignProvider campaign;

        private bool inTutorial;

        void Start() {
            matchmaking = MatchmakingProvider.Find();
            this.campaign = Finder.FindOrThrow<AdvancedCampaignProvider>();
        }

        void Update() {
            inTutorial = disableWhileInTutorial && this.campaign.InTutorial;
            // The target is off during a tutorial when disableWhileInTutorial is set. Otherwise it
            // is off only when hideWhileSideboarding and disableWhileInQueue are both set, the
            // deck editor is sidedecking and a matchmaking entry is current.
            bool desired = !inTutorial && !(hideWhileSideboarding && DeckEditScene.Sidedecking && disableWhileInQueue && (matchmaking.Current != null));
            target.SetActive(desired);
        }
	}
}
