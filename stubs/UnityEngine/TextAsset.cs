// Stand-in for UnityEngine.TextAsset: a text file of the game's resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }
    }
}
