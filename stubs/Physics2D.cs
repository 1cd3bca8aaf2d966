// A stand-in for the Unity engine, not Unity: 2D physics of axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public bool isKinematic;
}

public class Collider2D : Component
{
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;
    public Bounds bounds => new Bounds { center = transform.position, size = new Vector3(size.x, size.y, 0) };
}

public class BoxCollider2D : Collider2D
{
}

public class Collision2D
{
    public Collider2D collider;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    static HashSet<(Collider2D, Collider2D)> contacts = new();

    static List<Collider2D> Colliders() => Engine.scene.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();

    static Rigidbody2D Body(Collider2D collider) => collider.GetComponent<Rigidbody2D>();

    // How deep two boxes overlap along each axis: negative where they are apart.
    static Vector2 Overlap(Vector2 p, Vector2 size, Collider2D other)
    {
        Vector2 q = other.bounds.center;
        return new Vector2((size.x + other.size.x) / 2 - Math.Abs(p.x - q.x), (size.y + other.size.y) / 2 - Math.Abs(p.y - q.y));
    }

    // The box swept along an axis for the distance; the collider that it reaches first, or that it starts deepest in.
    public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = -1)
    {
        var hit = new RaycastHit2D();
        float nearest = float.PositiveInfinity;
        // The angle argument is never read, so the box is not rotated as it is in Unity.
        var swept = new Vector2(size.x + Math.Abs(direction.x) * distance, size.y + Math.Abs(direction.y) * distance);
        foreach (var other in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            var overlap = Overlap(origin + direction * (distance / 2), swept, other);
            var inside = Overlap(origin, size, other);
            float entry = -inside.x * Math.Abs(direction.x) - inside.y * Math.Abs(direction.y);
            if (overlap.x > 1e-4f && overlap.y > 1e-4f && entry < nearest)
            {
                hit.collider = other;
                nearest = entry;
            }
        }
        return hit;
    }

    // Gravity, motion, solid boxes pushed out of static and kinematic ones, then the contact messages.
    internal static void Simulate(float step)
    {
        var colliders = Colliders();
        foreach (var body in Engine.scene.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
        {
            if (!body.isKinematic)
            {
                body.velocity.y -= 9.81f * body.gravityScale * step;
            }
            body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * step;
        }
        foreach (var moving in colliders.Where(c => !c.isTrigger && Body(c) != null && !Body(c).isKinematic))
        {
            var body = Body(moving);
            foreach (var wall in colliders.Where(c => !c.isTrigger && c != moving && (Body(c) == null || Body(c).isKinematic)))
            {
                Vector3 p = moving.bounds.center, q = wall.bounds.center;
                var overlap = Overlap(p, moving.size, wall);
                if (overlap.x > 0 && overlap.y > 0 && overlap.x < overlap.y)
                {
                    body.transform.position += new Vector3(p.x < q.x ? -overlap.x : overlap.x, 0, 0);
                    body.velocity.x = 0;
                }
                else if (overlap.x > 0 && overlap.y > 0)
                {
                    body.transform.position += new Vector3(0, p.y < q.y ? -overlap.y : overlap.y, 0);
                    body.velocity.y = 0;
                }
            }
        }
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var a in colliders)
        {
            foreach (var b in colliders.Where(b => b.gameObject != a.gameObject && (Body(a) != null || Body(b) != null)))
            {
                var overlap = Overlap(a.bounds.center, a.size, b);
                if (overlap.x >= -0.01f && overlap.y >= -0.01f)
                {
                    now.Add((a, b));
                }
            }
        }
        foreach (var (a, b) in now.Where(pair => !contacts.Contains(pair)))
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
            }
            else
            {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
            }
        }
        // Only collision pairs get an exit message; OnTriggerExit2D is never sent here, unlike
        // Unity.
        foreach (var (a, b) in contacts.Where(pair => !now.Contains(pair) && !pair.Item1.isTrigger && !pair.Item2.isTrigger))
        {
            a.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { collider = b });
        }
        contacts = now;
    }
}
