/*
 * When a Player-tagged collider hits this object, stops its rigidbody and calls Win, which freezes
 * input and shows the win menu.
 */
using UnityEngine;

public class WinController : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            collision.collider.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            collision.collider.GetComponent<PlayerController>().Win();
        }
    }
}
