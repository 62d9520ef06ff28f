/*
 * After each frame's movement, centres the camera on the player plus a vertical offset, keeping
 * its own z, until the player dies.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public GameObject player;
    public float verticalOffset;

    void LateUpdate()
    {
        if(!player.GetComponent<PlayerController>().isDead)
            transform.position = new Vector3(player.transform.position.x, player.transform.position.y + verticalOffset, transform.position.z);
    }
}
