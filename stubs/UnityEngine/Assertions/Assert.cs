// Stand-in for UnityEngine.Assertions.Assert: whether failed assertions throw.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions { get; set; }
    }
}
