/*
 * Fires an animator trigger when a pack is opened, and also on any dirty update where the progress
 * lookup's Current is zero. The PackOpened listener is added on enable and removed on disable, so
 * disabled objects do not react.
 */
using solnerex.core.session;
using phoenix.data.basic;
using phoenix.commerce.messages;
using UnityEngine;

namespace phoenix.packs
{
    [RequireComponent(typeof(Animator))]
    sealed class AnimateOnPacksOpened : VersionedSubscriber<ProgressLookup>
    {
        [SerializeField]
        private string trigger = "ShyftStone_Collection";

        private SessionProvider sessionProvider;

        protected override void onEnable()
        {
            sessionProvider = SessionProvider.Find();
            sessionProvider.AddListener<PackOpened>(onOpened);
        }

        protected override void dirtyUpdate()
        {
            if (model.Current == 0)
                onOpened();
        }

        protected override void onDisable()
        {
            sessionProvider.RemoveListener<PackOpened>(onOpened);
        }

        private void onOpened()
        {
            Animator animator = GetComponent<Animator>();
            // The trigger name is hashed on every call, so a changed serialized name takes effect
            // on the next trigger.
            int tiggerHash = Animator.StringToHash(trigger);
            animator.SetTrigger(tiggerHash);
        }
    }
}
