using System.Collections.Generic;

namespace solnerex.core.match.selection
{
    /// The node choosing a target that is one of the options the server names.
    public class CustomChoiceInfoNode : TargetInfoNode, ICustomChoice
    {
        private readonly CustomChoiceTargetInformation info;
        private int selected = -1;

        public CustomChoiceInfoNode(ISelectionNodeFactory factory, CustomChoiceTargetInformation info, bool mayCancel, ISelectionRoot root,
            ISelectionNode parent, IEnumerable<TargetInformation> subsequent, string name)
            : base(factory, info, mayCancel, root, parent, subsequent)
        {
            this.info = info;
            Name = name;
        }

        /// The choice's name (its dialog's title key).
        public string Name { get; private set; }

        public IList<string> Choices { get { return info.Choices; } }

        /// The number of the option chosen, or -1.
        public int Selected { get { return selected; } }

        public override bool MayAdvance { get { return selected >= 0; } }

        public void Select(int index)
        {
            if (index >= 0 && index < info.Choices.Length)
            {
                selected = index;
            }
        }
    }
}
