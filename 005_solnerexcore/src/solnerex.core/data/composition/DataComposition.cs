using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.data.composition
{
    /// A bag of typed data components that together describe one thing (a card, a prompt, a friend...).
    public class DataComposition : IEnumerable<DataComponent>, IDataComposition
    {
        readonly List<DataComponent> components;

        public DataComposition()
        {
            components = new List<DataComponent>();
        }

        public DataComposition(int capacity)
        {
            components = new List<DataComponent>(capacity);
        }

        public DataComposition(params DataComponent[] components) : this((IEnumerable<DataComponent>)components) {}

        public DataComposition(IEnumerable<DataComponent> components) : this()
        {
            foreach (var component in components) Add(component);
        }

        /// Adds the component, makes this its composition and returns it; null is ignored.
        public T Add<T>(T component) where T : DataComponent
        {
            if (component == null) return null;
            component.Composition = this;
            components.Add(component);
            return component;
        }

        /// The first component that is a T; throws when there is none.
        public T GetOne<T>()
        {
            foreach (var component in components)
            {
                if (component is T found) return found;
            }
            throw new InvalidOperationException("The composition (" + this + ") has no " + typeof(T).Name + ".");
        }

        public void GetOne<T>(out T component)
        {
            component = GetOne<T>();
        }

        /// The first component that is a T, or null.
        public T TryGetOne<T>()
        {
            foreach (var component in components)
            {
                if (component is T found) return found;
            }
            return default(T);
        }

        public bool TryGetOne<T>(out T component)
        {
            component = TryGetOne<T>();
            return component != null;
        }

        public bool Has<T>()
        {
            return components.Any(c => c is T);
        }

        public IEnumerable<T> GetMany<T>()
        {
            return components.OfType<T>().ToList();
        }

        /// A new composition holding a clone of each component.
        public DataComposition Clone()
        {
            return new DataComposition(components.Select(c => c.Clone()));
        }

        DataComposition IDataComposition.Composition
        {
            get { return this; }
        }

        public IEnumerator<DataComponent> GetEnumerator()
        {
            return components.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return string.Join(", ", components.Select(c => c.GetType().Name));
        }
    }
}
