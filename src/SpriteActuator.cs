/*
 * Moves and turns a sprite through its rigidbody: movement is a force scaled by frame time and a
 * speed multiplier, and facing sets the rotation directly.
 */
using Testable;
using Game;
using UnityEngine;

public class SpriteActuator
{
    IMaths maths;
    ITimer timer;

    public SpriteActuator(IRigidBody body, IMaths maths, ITimer timer)
    {
        this.Body = body;
        this.maths = maths;
        this.timer = timer;

        // Freezing Y and all rotation keeps the body on its plane, while faceDirection still sets
        // rotation directly.
        body.constraints = RigidbodyConstraints.FreezePositionY | 
            RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        body.useGravity = false;
    }

    public IRigidBody Body { get; private set; }

    public Vector3 Position { get { return Body.Position; } }
    public Vector3 Forward { get { return Body.Forward; } }

    private float speed = 1f;
    public void moveInDirection(Vector3 direction)
    {
        // With speed 500, a unit direction and a 0.02 s frame, the force per tick is 10.
        Body.AddForce(direction * timer.DeltaTime * speed);
    }

    public void faceDirection(Vector3 direction)
    {
        direction.y = 0f;
        Body.Rotation = maths.LookRotation(direction, Vector3.up);
    }

    public void setSpeedMultiplier(float multiplier)
    {
        speed = multiplier;
    }
}
