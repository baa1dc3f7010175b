/*
 * Holds one achievement's id, localizable name and server-defined attributes, and exposes the
 * attributes read-only, both by definition and by enumeration. Version sums only the attribute
 * versions, so it follows attribute changes alone.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.localization;

namespace solnerex.core.achievements
{
    /// The data component of an achievement: its id, name and attributes; the game's achievement data sit beside it.
    public class AchievementComponent : DataComponent, IHasAttributes, IVersionedModel, IEnumerable<IAttribute>
    {
        readonly MutableAttributes attributes;

        public AchievementComponent(AchievementID achievementID, LocalizableText name, MutableAttributes attributes)
        {
            AchievementID = achievementID;
            Name = name;
            // Null attributes become an empty set, so Version and enumeration never meet null;
            // such an achievement has version 0.
            this.attributes = attributes ?? new MutableAttributes();
        }

        public AchievementID AchievementID { get; private set; }

        public LocalizableText Name { get; private set; }

        public ulong Version
        {
            get
            {
                ulong version = 0;
                // For example, three attributes at versions 1, 1 and 4 give 6, and raising any one
                // of them raises the sum.
                foreach (var attribute in attributes) version += attribute.Version;
                return version;
            }
        }

        public ReadOnlyAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return attributes.GetAttribute(definition);
        }

        /// <summary>
        /// The explicit implementation gives IHasAttributes callers the same attribute, typed as
        /// IAttribute&lt;T&gt;.
        /// </summary>
        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        public IEnumerator<IAttribute> GetEnumerator()
        {
            return attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString() { return GetType().Name + " " + AchievementID; }
    }
}
