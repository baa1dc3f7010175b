// Stand-in for the FreeType font engine plugin: no native library; it starts once and says so.
namespace UnityExternalEnhencements
{
    public static class FreeTypeEngine
    {
        public static bool Initialized { get; private set; }

        public static void Initialize()
        {
            Initialized = true;
        }
    }
}
