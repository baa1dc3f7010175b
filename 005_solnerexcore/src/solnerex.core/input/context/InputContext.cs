using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace solnerex.core.input.context
{
    /// What the player may use while a screen part (a bubble, a dialog) is up: its controls, the one selected first, its
    /// actions; a blocking context lets nothing else take input.
    public class InputContext
    {
        public InputContext(IEnumerable<Selectable> selectables, IEnumerable<Selectable> defaultSelectables, IEnumerable<InputAction> actions, bool blocking, int priority)
        {
            Selectables = selectables.ToList();
            DefaultSelectables = defaultSelectables.ToList();
            Actions = actions.ToList();
            Blocking = blocking;
            Priority = priority;
        }

        public IList<Selectable> Selectables { get; private set; }

        public IList<Selectable> DefaultSelectables { get; private set; }

        public IList<InputAction> Actions { get; private set; }

        public bool Blocking { get; private set; }

        /// Of the contexts standing, the one of the highest priority (the latest among equals) is in force.
        public int Priority { get; private set; }

        /// A context that lets no input through while it stands.
        public static InputContext GetBlockingInputContext()
        {
            return new InputContext(Enumerable.Empty<Selectable>(), Enumerable.Empty<Selectable>(), Enumerable.Empty<InputAction>(), true, int.MaxValue);
        }
    }
}
