using System;
using System.Collections.Generic;
using solnerex.core.match.selection.messages;

namespace solnerex.core.match.selection
{
    /// The framework's nodes for each kind of offer and target; a game adds or replaces kinds in SelectionMap and InfoMap,
    /// and hands its factory to Selection.OverrideFactory.
    public class SelectionNodeFactory : ISelectionNodeFactory
    {
        protected readonly Dictionary<Type, Func<SelectionMessage, ISelectionRoot>> SelectionMap = new Dictionary<Type, Func<SelectionMessage, ISelectionRoot>>();

        protected readonly Dictionary<Type, Func<TargetInformation, bool, ISelectionRoot, ISelectionNode, IEnumerable<TargetInformation>, TargetInfoNode>> InfoMap =
            new Dictionary<Type, Func<TargetInformation, bool, ISelectionRoot, ISelectionNode, IEnumerable<TargetInformation>, TargetInfoNode>>();

        public SelectionNodeFactory()
        {
            SelectionMap.Add(typeof(MultipleSelectionWithTargetsRequired), message => new MultipleSelectionWithTargetsNode((MultipleSelectionWithTargetsRequired)message, this));
            SelectionMap.Add(typeof(SelectionWithTargetsAndActionsRequired), message => new SelectionWithTargetsAndActionsNode((SelectionWithTargetsAndActionsRequired)message, this));
            SelectionMap.Add(typeof(CustomChoiceRequired), message => new CustomChoiceNode((CustomChoiceRequired)message, this));
            SelectionMap.Add(typeof(ArchetypeCustomChoiceRequired), message => new ArchetypeCustomChoiceNode((ArchetypeCustomChoiceRequired)message, this));
            InfoMap.Add(typeof(EntityListTargetInformation), (info, mayCancel, root, parent, subsequent) =>
                new EntityListTargetNode(this, (EntityListTargetInformation)info, mayCancel, root, parent, subsequent));
            InfoMap.Add(typeof(CustomChoiceTargetInformation), (info, mayCancel, root, parent, subsequent) =>
                new CustomChoiceInfoNode(this, (CustomChoiceTargetInformation)info, mayCancel, root, parent, subsequent, ((CustomChoiceTargetInformation)info).Name));
        }

        public ISelectionRoot GetSelection(SelectionMessage message)
        {
            for (var type = message.GetType(); type != null; type = type.BaseType)
            {
                Func<SelectionMessage, ISelectionRoot> create;
                if (SelectionMap.TryGetValue(type, out create))
                {
                    return create(message);
                }
            }
            return null;
        }

        public virtual MultipleTargetInformationNode GetSelection(MultipleTargetInformation info, EntityID source, ISelectionRoot root, ISelectionNode parent)
        {
            return new MultipleTargetInformationNode(this, root, parent, info, source);
        }

        public virtual TargetInfoNode GetSelection(TargetInformation info, bool mayCancel, ISelectionRoot root, ISelectionNode parent, IEnumerable<TargetInformation> subsequent)
        {
            for (var type = info.GetType(); type != null; type = type.BaseType)
            {
                Func<TargetInformation, bool, ISelectionRoot, ISelectionNode, IEnumerable<TargetInformation>, TargetInfoNode> create;
                if (InfoMap.TryGetValue(type, out create))
                {
                    return create(info, mayCancel, root, parent, subsequent);
                }
            }
            throw new ArgumentException("No node chooses a target of " + info.GetType().Name);
        }
    }
}
