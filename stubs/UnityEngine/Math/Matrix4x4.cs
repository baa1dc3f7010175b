// Stand-in for UnityEngine.Matrix4x4: an affine 4x4 matrix, kept by columns.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        Vector4 c0, c1, c2, c3;

        /// The matrix of the columns given: three axes and a translation point (w = 1).
        public Matrix4x4(Vector3 x, Vector3 y, Vector3 z, Vector3 point)
        {
            c0 = x;
            c1 = y;
            c2 = z;
            c3 = new Vector4(point.x, point.y, point.z, 1);
        }

        public Vector4 GetColumn(int index)
        {
            switch (index)
            {
                case 0: return c0;
                case 1: return c1;
                case 2: return c2;
                default: return c3;
            }
        }

        Vector4 times(Vector4 v)
        {
            return c0 * v.x + c1 * v.y + c2 * v.z + c3 * v.w;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            return new Matrix4x4 { c0 = a.times(b.c0), c1 = a.times(b.c1), c2 = a.times(b.c2), c3 = a.times(b.c3) };
        }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return times(new Vector4(p.x, p.y, p.z, 1));
        }
    }
}
