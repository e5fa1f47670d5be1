// Stand-in for the Unity engine: Rigidbody (drifts, no gravity), sphere colliders and Physics.Raycast.
using System;

namespace UnityEngine;

public class Rigidbody : Component
{
    Vector3 force;

    public Vector3 velocity;
    public float mass = 1f;

    public void AddForce(Vector3 f) { force += f; }

    internal void Step(float dt)
    {
        velocity += force / (mass > 0f ? mass : 1f) * dt;
        force = Vector3.zero;
        transform.position += velocity * dt;
    }
}

public class Collider : Component
{
    public bool enabled = true;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point;
    public float distance;

    public Transform transform => (object)collider == null ? null : collider.transform;
}

public static class Physics
{
    internal static void Step(float dt)
    {
        foreach (Component c in Engine.components.ToArray())
        {
            if (c is Rigidbody rb && !rb.destroyed && rb.gameObject.activeInHierarchy) rb.Step(dt);
        }
    }

    /// <summary>
    /// Only SphereCollider components can be hit, whereas Unity's Raycast tests every collider
    /// shape.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
        hitInfo = new RaycastHit();
        Vector3 d = direction.normalized;
        if (d == Vector3.zero) return false;
        float best = float.PositiveInfinity;
        foreach (Component c in Engine.components)
        {
            SphereCollider s = c as SphereCollider;
            if ((object)s == null || s.destroyed || !s.enabled || !s.gameObject.activeInHierarchy) continue;
            Vector3 oc = origin - s.transform.position;
            float b = Vector3.Dot(oc, d);
            float cc = oc.sqrMagnitude - s.radius * s.radius;
            float disc = b * b - cc;
            if (cc <= 0f || disc < 0f) continue; // rays starting inside a collider do not hit it
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t >= best) continue;
            best = t;
            hitInfo = new RaycastHit { collider = s, point = origin + d * t, distance = t };
        }
        return !float.IsPositiveInfinity(best);
    }
}
