/*
 * Selects the model entity's peers, meaning all children of its parent, including the model
 * itself. A sibling IEntityFilter filters them and a sibling IEntityComparer sorts them when
 * present. The result is empty when there is no model or parent.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.match;

namespace phoenix.util
{
    class PeerMultiSelect : Subscriber<EntityComponent>, IMultiSelect
    {
        IEntityComparer sortBehaviour;
        IEntityFilter filterBehaviour;

        void Awake()
        {
            sortBehaviour = GetComponent<IEntityComparer>();
            filterBehaviour = GetComponent<IEntityFilter>();
        }

        public IEnumerable<EntityComponent> Selections
        {
            get
            {
                if (model != null && model.Parent != null)
                {
                    var results = (filterBehaviour != null) ? filterBehaviour.Filter(model.Parent.Children) : model.Parent.Children;
                    if (sortBehaviour != null)
                    {
                        // OrderBy and the filter's iterator are both deferred, so filtering and
                        // sorting run again each time the result is enumerated.
                        results = results.OrderBy(x => x, sortBehaviour);
                    }
                    return results;
                }
                else
                {
                    return Enumerable.Empty<EntityComponent>();
                }
            }
        }
    }
}
