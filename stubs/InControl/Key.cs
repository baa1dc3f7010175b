// Stand-in for InControl.Key: the keyboard keys the game names.
namespace InControl
{
    public enum Key
    {
        Space,
        A,
        R
    }
}
