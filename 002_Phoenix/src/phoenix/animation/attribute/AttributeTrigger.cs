/*
 * Fires animator parameters whenever one attribute of the subscribed entity changes. On each model
 * change it looks up the attribute by its integer id and records the attribute's Version. Each
 * update compares the current Version with the recorded one. On a mismatch it stores the new
 * Version and sets a trigger and an integer on the sibling Animator.
 */
using solnerex.core.attributes;
using solnerex.core.localization;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.animation.attribute
{
    class AttributeTrigger : Subscriber<EntityComponent>
    {
        /// <summary>
        /// The attribute's integer id. Its decimal text prefixes the animator parameter names, so
        /// id 7 gives "7Changed" and "7Value".
        /// </summary>
        [SerializeField]
        private int attributeName;

        private IAttribute attribute;
        private ulong attrVersion;

        protected override void modelChanged()
        {
            base.modelChanged();
            attribute = model.GetAttribute(attributeName);
            if (attribute == null)
            {
                Debug.LogWarning("Attribute " + attributeName + " is not an archetype attribute");
                return;
            }
            // Recording the version here means the value already present when the model is
            // attached fires no trigger; only later changes do.
            attrVersion = attribute.Version;
        }

        protected override void update()
        {
            base.update();
            // A missing attribute was already warned about in modelChanged, so it is silently
            // skipped here.
            if (attribute != null && attrVersion != attribute.Version)
            {
                attrVersion = attribute.Version;
                setTrigger();
            }
        }

        private void setTrigger()
        {
            Animator anim = GetComponent<Animator>();
            anim.SetTrigger(attributeName.ToString() + "Changed");
            // The attribute value is cast to int, so a fractional value loses its fraction before
            // it reaches the animator.
            anim.SetInteger(attributeName.ToString() + "Value", (int)attribute.Value);
        }
    }
}
