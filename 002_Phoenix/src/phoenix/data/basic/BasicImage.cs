/*
 * Names an image with a plain string. SetImage marks the component dirty only when the new name
 * differs, so setting the same name again does nothing.
 */
using phoenix.data.Cards;

namespace phoenix.data.basic
{
    /// An image named by a plain string.
    public class BasicImage : ImageLookup
    {
        string name;

        public BasicImage(string imageName)
        {
            name = imageName;
        }

        public void SetImage(string imageName)
        {
            if (name == imageName) return;
            name = imageName;
            markDirty();
        }

        protected override string imageName()
        {
            return name;
        }
    }
}
