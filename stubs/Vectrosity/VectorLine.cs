// Stand-in for Vectrosity's VectorLine: a line through points drawn with a texture, its end caps registered by name.
// Nothing is rendered; the line keeps its points.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }

    public enum Joins { Fill, Weld, None }

    public enum EndCap { Front, Back, Both, Mirror, None }

    public class VectorLine
    {
        static readonly Dictionary<string, Texture2D[]> endCaps = new Dictionary<string, Texture2D[]>();

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins)
        {
            points3 = points;
        }

        public List<Vector3> points3 { get; private set; }

        /// The name of a registered end cap drawn at the line's ends.
        public string endCap { get; set; }

        public Material material { get; set; }

        public bool continuousTexture { get; set; }

        /// Draws the line through its points now (nothing is rendered in the stand-in).
        public void Draw()
        {
        }

        public static void Destroy(ref VectorLine line)
        {
            line = null;
        }

        /// Registers an end cap under the name: the textures of the line's end and of its cap.
        public static void SetEndCap(string name, EndCap capType, float offset, Texture2D lineTexture, Texture2D capTexture)
        {
            endCaps[name] = new[] { lineTexture, capTexture };
        }
    }
}
