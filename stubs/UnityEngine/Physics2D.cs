// Stand-in for the Unity engine's 2D physics: bodies move by their velocity, with no gravity and no
// collision detection; the host begins and ends contacts as the physics engine would.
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
    internal static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

    // Host side: the colliders of two objects touch, until EndContact.
    public static void BeginContact(GameObject a, GameObject b)
    {
        (Collider2D, Collider2D) contact = (a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>());
        contacts.Add(contact);
        Tell("OnCollisionEnter2D", contact);
    }

    public static void EndContact(GameObject a, GameObject b)
    {
        (Collider2D, Collider2D) contact = (a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>());
        contacts.Remove(contact);
        Tell("OnCollisionExit2D", contact);
    }

    // The nearest collider whose line the ray crosses beyond its origin and within distance.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
    {
        RaycastHit2D hit = new RaycastHit2D();
        direction = direction * (1 / direction.magnitude);
        foreach (GameObject obj in Engine.objects)
        {
            Collider2D collider = obj.GetComponent<Collider2D>();
            if (!collider)
            {
                continue;
            }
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
        foreach (GameObject obj in Engine.objects.ToArray())
        {
            Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
            if (body)
            {
                obj.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
        }
        foreach ((Collider2D, Collider2D) contact in contacts.ToArray())
        {
            Tell("OnCollisionStay2D", contact);
        }
    }

    // Each side is told of the other.
    private static void Tell(string message, (Collider2D a, Collider2D b) contact)
    {
        (Collider2D a, Collider2D b) = contact;
        Engine.SendTo(a.gameObject, message, new Collision2D { collider = b });
        Engine.SendTo(b.gameObject, message, new Collision2D { collider = a });
    }
}
