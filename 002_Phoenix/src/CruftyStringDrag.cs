/*
 * Turns successive 2D pointer positions during a drag into a tilt rotation with inertia. StartDrag
 * records the starting point and zeroes the accumulated velocity. Each PositionToRotation call
 * smooths the movement since the previous call, decays the stored velocity by friction, adds the
 * movement, and clamps the result so the rotation stays within MaxRotation. It then maps
 * horizontal velocity to rotation about Z and vertical velocity to rotation about X. Every call
 * stores pos, so the next call measures movement from it.
 */
using System;
using UnityEngine;

public class CruftyStringDrag
{
    [Serializable]
    public class Settings
    {
        public Vector2 MovementToRotation = new Vector2(-1, 1);
        public Vector2 Friction = VectorUtil.ToV2(1000);
        public Vector2 MaxRotation = new Vector2(25, 10);
        public AnimationCurve frictionCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public float Smoothing = .6f;
    }

    public Settings DragSettings;
    private Vector2? lastPosition;
    private Vector2 velocity = Vector2.zero;
    private Vector2 lastDist;

    public bool Dragging
    {
        get { return lastPosition != null; }
    }

    public void StartDrag(Vector2 pos)
    {
        lastPosition = pos;
        velocity = Vector2.zero;
    }

    public void EndDrag()
    {
        lastPosition = null;
    }

    public Quaternion PositionToRotation(Vector2 pos, float deltaTime)
    {
        // Friction and MaxRotation are forced positive in place, which rewrites the shared
        // settings object.
        DragSettings.Friction = VectorUtil.Abs(DragSettings.Friction);
        DragSettings.MaxRotation = VectorUtil.Abs(DragSettings.MaxRotation);
        var maxVelocity = Vector2.zero;
        if(DragSettings.MovementToRotation.x != 0)
        {
            // The velocity that yields exactly MaxRotation, e.g. MaxRotation.x 25 and
            // MovementToRotation.x -1 give 25; a zero factor leaves the limit at 0, so the clamp
            // pins that axis to 0.
            maxVelocity.x = Mathf.Abs(DragSettings.MaxRotation.x/DragSettings.MovementToRotation.x);
        }
        if(DragSettings.MovementToRotation.y != 0)
        {
            maxVelocity.y = Mathf.Abs(DragSettings.MaxRotation.y/DragSettings.MovementToRotation.y);
        }
        var zRot = 0f;
        var xRot = 0f;
        if (lastPosition != null)
        {
            var currentDist = pos - lastPosition.Value;
            // Two lerps towards lastDist keep only (1 - Smoothing)^2 of the new movement: with
            // Smoothing 0.6, a delta of 10 after lastDist 0 becomes 4, then 1.6.
            currentDist = Vector2.Lerp(currentDist, lastDist, DragSettings.Smoothing);
            currentDist = Vector2.Lerp(currentDist, lastDist, DragSettings.Smoothing);
            lastDist = currentDist;

            // Friction is applied to the old velocity before this frame's movement is added.
            velocity.x = applyFriction(velocity.x, maxVelocity.x, DragSettings.Friction.x, deltaTime, DragSettings.frictionCurve);
            velocity.y = applyFriction(velocity.y, maxVelocity.y, DragSettings.Friction.y, deltaTime, DragSettings.frictionCurve);
            velocity += currentDist;

            velocity.x = Mathf.Clamp(velocity.x, -maxVelocity.x, maxVelocity.x);
            velocity.y = Mathf.Clamp(velocity.y, -maxVelocity.y, maxVelocity.y);

            zRot = velocity.x * DragSettings.MovementToRotation.x;
            xRot = velocity.y * DragSettings.MovementToRotation.y;
        }
        lastPosition = pos;
        return Quaternion.Euler(new Vector3(xRot, 0, zRot));
    }

    private float applyFriction(float velocity, float maxVelocity, float maxFriction, float deltaT, AnimationCurve curve)
    {
        // The curve is sampled at speed relative to the limit and scales the step: velocity 12.5
        // of 25 gives 0.5, and with friction 1000 and deltaT 0.016 the step is 8, so velocity
        // becomes 4.5; MoveTowards never crosses zero.
        var magnitudeMod = maxVelocity != 0 ? Mathf.Abs(velocity)/maxVelocity : 0f;
        return Mathf.MoveTowards(velocity, 0, curve.Evaluate(magnitudeMod)*maxFriction*deltaT);
    }
}
