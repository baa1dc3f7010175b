namespace solnerex.core.input
{
    /// A press of the pointer: where it went down, where it is now, and where it was released (null while held).
    public class Press
    {
        public InputSample Down;

        public InputSample Current;

        public InputSample? Up;
    }
}
