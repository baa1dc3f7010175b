// Stand-in for UnityEngine.RaycastHit: where a ray met a collider, and which.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Collider collider { get; set; }
    }
}
