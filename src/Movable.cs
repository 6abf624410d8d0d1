/*
 * Base for moving objects: unless kinematic, each Update runs a collision check that subclasses
 * override, and each LateUpdate clamps the velocity and moves the local position by velocity times
 * frame time.
 */
using UnityEngine;

public class Movable : MonoBehaviour {
    public Vector2 m_Velocity;
    public bool m_Kinematic;

    protected Vector2 m_Compensation = Vector2.zero;

    public virtual void Update() {
        if (!m_Kinematic) {
            this.checkCollisions();
        }
    }

    protected virtual void checkCollisions() {}

    public virtual void LateUpdate() {
        if (!m_Kinematic) {
            this.processMovement();
        }
    }

    protected virtual void limitVelocity() {
        m_Velocity.x = Mathf.Clamp(m_Velocity.x, -PhysicsConstants.MAX_X_VELOCITY, PhysicsConstants.MAX_X_VELOCITY);
        // Vertical limits differ by sign: falling uses the descending constant and rising uses the
        // ascending one.
        m_Velocity.y = Mathf.Clamp(m_Velocity.y, -PhysicsConstants.MAX_Y_VELOCITY_DSC, PhysicsConstants.MAX_Y_VELOCITY_ASC);
    }

    protected virtual void processMovement() {
        this.limitVelocity();

        Vector2 movement = m_Velocity * Time.deltaTime;

        transform.localPosition += (Vector3) movement;
    }

    public virtual void Awake() {}

    public virtual void ResetVelocity() {
        m_Velocity = Vector2.zero;
    }
}
