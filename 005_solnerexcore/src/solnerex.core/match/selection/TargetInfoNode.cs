/*
 * One link in a chain of target nodes. Each node holds its own TargetInformation and the targets
 * still to come. It builds the next target's node only when Children is first read, through the
 * factory, with this node as parent and the rest of the list as that node's subsequent targets.
 * The chain therefore grows one node at a time as it is advanced through.
 */
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.match.selection
{
    /// The node choosing one target of an action; the action's next target is chosen at its child.
    public abstract class TargetInfoNode : ISelectionNode
    {
        private readonly ISelectionNodeFactory factory;
        private readonly bool mayCancel;
        private readonly ISelectionRoot root;
        private readonly ISelectionNode parent;
        private readonly List<TargetInformation> subsequent;
        /// <summary>
        /// Cached so that later reads of Children return the same node, and the picks made in it
        /// are still there when the chain is walked again.
        /// </summary>
        private TargetInfoNode next;

        protected TargetInfoNode(ISelectionNodeFactory factory, TargetInformation info, bool mayCancel, ISelectionRoot root, ISelectionNode parent,
            IEnumerable<TargetInformation> subsequent)
        {
            this.factory = factory;
            this.mayCancel = mayCancel;
            this.root = root;
            this.parent = parent;
            this.subsequent = subsequent.ToList();
            Info = info;
        }

        public TargetInformation Info { get; private set; }

        public ISelectionNode Parent { get { return parent; } }

        public ISelectionRoot Root { get { return root; } }

        public bool MayCancel { get { return mayCancel; } }

        /// The node of the next target, if the action has one.
        public IEnumerable<ISelectionNode> Children
        {
            get
            {
                if (next == null && subsequent.Count > 0)
                {
                    // The child is built with mayCancel true. For example, subsequent [B, C] gives
                    // a child for B whose subsequent list is [C]. If the factory returns null,
                    // next stays null and the build is tried again on the next read.
                    next = factory.GetSelection(subsequent[0], true, root, this, subsequent.Skip(1));
                }
                return next == null ? Enumerable.Empty<ISelectionNode>() : new ISelectionNode[] { next };
            }
        }

        public virtual bool MayAdvance { get { return true; } }

        public virtual ISelectionNode NodeToAdvanceTo()
        {
            return Children.FirstOrDefault();
        }
    }
}
