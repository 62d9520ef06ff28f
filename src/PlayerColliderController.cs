/*
 * Kills the parent player when this child collider touches a Floor-tagged object; KillPlayer
 * detaches this child, so later hits do nothing.
 */
using UnityEngine;

public class PlayerColliderController : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Floor") && transform.parent)
        {
            transform.parent.GetComponent<PlayerController>().KillPlayer();
        }
    }
}
