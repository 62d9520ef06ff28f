/*
 * Shifts each child layer of this object against the player's horizontal velocity to create
 * parallax, with layers of larger absolute sorting order moving less, and stops once the player
 * dies or wins.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public float parallaxMagnitude;
    private GameObject player;

    void Start()
    {
        player = GetComponentInParent<FollowCamera>().player;
    }

    void Update()
    {
        if (player.GetComponent<PlayerController>().isDead || player.GetComponent<PlayerController>().hasWon)
        {
            return;
        }

        foreach (Transform layer in transform)
        {
            // Moon and sky move with the world to make it seem infinitely far away
            if (layer.name != "Moon" && layer.name != "Sky")
            {
                // With x velocity 10, magnitude 100 and sorting order -2, the layer moves left
                // 1000 / 20000 = 0.05 units this frame.
                float newX = layer.position.x - (player.GetComponent<Rigidbody2D>().velocity.x * parallaxMagnitude)/ (Mathf.Abs(layer.GetComponent<SpriteRenderer>().sortingOrder) * 10000);
                layer.position = new Vector3(newX, layer.position.y, layer.position.z);
            }
        }
    }
}
