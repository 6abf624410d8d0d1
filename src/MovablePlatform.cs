/*
 * Moves a platform by its velocity each frame with no collision test or clamp, and carries riders
 * by parenting them to its transform until they leave.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovablePlatform : Movable {
    /// <summary>
    /// Maps each rider to its parent from before it was added; keys also receive velocity resets.
    /// </summary>
    private Dictionary<Movable, Transform> m_onTop;

    public override void Update() {
        Vector2 movement = m_Velocity * Time.deltaTime;

        transform.localPosition += (Vector3) movement;
    }

    /// <summary>
    /// Empty, so the base LateUpdate does not clamp and move the platform a second time.
    /// </summary>
    public override void LateUpdate() {}

    public override void Awake() {
        base.Awake();
        m_onTop = new Dictionary<Movable, Transform>();
    }

    public void AddOnTop(Movable a_Movable) {
        if (!m_onTop.ContainsKey(a_Movable)) {
            Debug.Log("Adding " + a_Movable.gameObject.name + " (" + Time.time + ")");
            m_onTop.Add(a_Movable, a_Movable.transform.parent);
            a_Movable.transform.parent = this.transform;
        }
    }

    public void RemoveOnTop(Movable a_Movable) {
        if (m_onTop.ContainsKey(a_Movable)) {
            Debug.Log("Removing " + a_Movable.gameObject.name + " (" + Time.time + ")");
            a_Movable.transform.parent = m_onTop[a_Movable];
            this.m_onTop.Remove(a_Movable);
        }
    }

    public override void ResetVelocity() {
        base.ResetVelocity();

        foreach (Movable mov in m_onTop.Keys) {
            mov.ResetVelocity();
        }
    }
}
