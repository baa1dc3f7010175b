// Stand-in for UnityEngine.Resolution: a display mode.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }
}
