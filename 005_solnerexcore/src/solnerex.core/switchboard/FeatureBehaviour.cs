using UnityEngine;

namespace solnerex.core.switchboard
{
    /// A behaviour that follows whether the server's switchboard opens its feature, rendering again when the switchboard changes.
    public abstract class FeatureBehaviour : VersionedView<FeatureSwitchboard>
    {
        [SerializeField]
        protected string feature;

        /// The name of the feature, as the switchboard knows it.
        public string Feature { get { return feature; } }

        /// True when the switchboard, once it has answered, keeps the feature closed.
        public bool Bulwarked
        {
            get { return Model != null && Model.Initialized && !Model.GetStatus(feature).Open; }
        }

        protected override void Start()
        {
            base.Start();
            Model = Finder.FindOrThrow<FeatureSwitchboard>();
            start();
        }

        protected virtual void start() {}
    }
}
