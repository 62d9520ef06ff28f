// Stand-in for the Unity engine's 2D physics: no gravity or collision detection; the host gives contacts.
using System.Collections.Generic;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    // Mass 1: a force changes the velocity by force times deltaTime.
    public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
}

// Its surface is the line through its position, facing its up.
public class Collider2D : Component
{
}

public struct ContactPoint2D
{
    public Vector2 normal;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public Vector2 normal;
}

// What one side of a contact is told of the other side.
public class Collision2D
{
    public Collider2D collider;
    public GameObject gameObject => collider.gameObject;

    public ContactPoint2D GetContact(int index) => new ContactPoint2D { normal = collider.transform.up };
}

public static class Physics2D
{
    internal static List<(GameObject, GameObject)> contacts = new List<(GameObject, GameObject)>();

    // Host side: the colliders of two objects touch, until EndContact.
    public static void BeginContact(GameObject a, GameObject b)
    {
        contacts.Add((a, b));
        Tell("OnCollisionEnter2D", a, b);
    }

    public static void EndContact(GameObject a, GameObject b)
    {
        contacts.Remove((a, b));
        Tell("OnCollisionExit2D", a, b);
    }

    // The nearest collider whose line the ray, of unit direction, crosses beyond its origin and
    // within distance.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
    {
        RaycastHit2D hit = new RaycastHit2D();
        foreach (Collider2D collider in Engine.All<Collider2D>())
        {
            Vector2 normal = collider.transform.up;
            Vector3 point = collider.transform.position;
            float along = ((point.x - origin.x) * normal.x + (point.y - origin.y) * normal.y) / (direction.x * normal.x + direction.y * normal.y);
            if (along > 0 && along <= distance)
            {
                distance = along;
                hit = new RaycastHit2D { collider = collider, normal = normal };
            }
        }
        return hit;
    }

    internal static void Simulate()
    {
        foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
        {
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
        }
        foreach ((GameObject a, GameObject b) in contacts.ToArray())
        {
            Tell("OnCollisionStay2D", a, b);
        }
    }

    // Each side is told of the other's collider.
    private static void Tell(string message, GameObject a, GameObject b)
    {
        Engine.SendTo(a, message, new Collision2D { collider = b.GetComponent<Collider2D>() });
        Engine.SendTo(b, message, new Collision2D { collider = a.GetComponent<Collider2D>() });
    }
}
