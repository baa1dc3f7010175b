using UnityEngine;

/// Helpers on vectors.
public static class VectorUtil
{
    /// The vector with its z set.
    public static Vector3 withZ(Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    /// A vector whose both parts are the value.
    public static Vector2 ToV2(float value)
    {
        return new Vector2(value, value);
    }

    /// The vector with each part made positive.
    public static Vector2 Abs(Vector2 vector)
    {
        return new Vector2(Mathf.Abs(vector.x), Mathf.Abs(vector.y));
    }

    /// The angle in radians from the forward vector to the vector, negative on the side away from the right vector.
    public static float GetSignedAngleBetweenVectors(Vector3 vector, Vector3 forward, Vector3 right)
    {
        // Clamped because the dot of two unit vectors can fall just past ±1 from rounding, and
        // Acos would then give NaN.
        float angle = (float)System.Math.Acos(Mathf.Clamp(Vector3.Dot(vector.normalized, forward.normalized), -1f, 1f));
        // A vector at right angles to right counts as positive.
        return Vector3.Dot(vector, right) < 0f ? -angle : angle;
    }
}
