using System;

namespace solnerex.core.data.composition
{
    /// One typed part of a DataComposition; it knows the composition that holds it and reaches its siblings through it.
    public abstract class DataComponent : IDataComposition
    {
        public DataComposition Composition { get; internal set; }

        /// A component stands for the composition that holds it (a card's entity for the card).
        public static implicit operator DataComposition(DataComponent component)
        {
            return component == null ? null : component.Composition;
        }

        /// The type this component is listed under when kinds of components are told apart (a base type for a family of them).
        protected virtual Type universalTypeInList { get { return GetType(); } }

        /// A copy of this component, not yet in any composition.
        public virtual DataComponent Clone()
        {
            var copy = (DataComponent)MemberwiseClone();
            copy.Composition = null;
            return copy;
        }

        public T GetOne<T>()
        {
            if (Composition != null) return Composition.GetOne<T>();
            if (this is T self) return self;
            throw new InvalidOperationException(GetType().Name + " is in no composition, so it has no " + typeof(T).Name + ".");
        }

        public void GetOne<T>(out T component)
        {
            component = GetOne<T>();
        }

        public T TryGetOne<T>()
        {
            if (Composition != null) return Composition.TryGetOne<T>();
            return this is T self ? self : default(T);
        }

        public bool TryGetOne<T>(out T component)
        {
            component = TryGetOne<T>();
            return component != null;
        }

        public bool Has<T>()
        {
            return TryGetOne<T>() != null;
        }

        /// Adds a sibling to this component's composition (a new one holding both when it has none).
        public T Add<T>(T component) where T : DataComponent
        {
            if (Composition == null) new DataComposition(this);
            return Composition.Add(component);
        }
    }
}
