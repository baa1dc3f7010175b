/*
 * Name lookup that reports the displayed set name of a collection progress object. Its version
 * adds the progress data's version, so subscribers refresh when that data changes.
 */
using System;
using solnerex.core.data.composition;


namespace phoenix.profile
{
    internal class SetNameData : NameLookup
    {
        private readonly CollectionProgressData progressData;

        public SetNameData(CollectionProgressData collection)
        {
            progressData = collection;
        }

        protected override string name()
        {
            return progressData.DisplayedSetName;
        }

        public override ulong Version { get { return base.Version + progressData.Version; } }
    }
}
