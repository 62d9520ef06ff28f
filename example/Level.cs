/*
 * Builds the level in code as a scene would hold it: Load registers Build as the builder of the
 * "Level" scene and loads it, which clears whatever was loaded and then runs Build. Build makes
 * the glide slider (0 to 10, hidden by alpha 0) and the inactive menu, places the sloped floor and
 * the goal wall, then the player with its body, colliders, rider, boost particles and tuned
 * controller, and last the camera carrying a parallax background. The static fields keep the new
 * objects for the host and tests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the level's objects as the scene would, with their values and references set.
public static class Level
{
    /// <summary>
    /// Reassigned by every Build, so after a reload they name the new objects, and any reference
    /// kept from before points at an object the scene no longer holds.
    /// </summary>
    public static GameObject player, rider, floor, goal, camera, hills, glideBar, menu;

    // Registers the level under its scene's name and loads it.
    public static void Load()
    {
        SceneManager.AddScene("Level", Build);
        SceneManager.LoadScene("Level");
    }

    public static void Build()
    {
        glideBar = new GameObject("GlideBar");
        glideBar.AddComponent<Slider>().maxValue = 10;
        glideBar.AddComponent<CanvasGroup>().alpha = 0;
        menu = new GameObject("Menu");
        // Readers take the Text of the menu's first child, so Result must stay its first child.
        Child(new GameObject("Result"), menu).AddComponent<Text>();
        menu.SetActive(false);

        // A slope falling to the right, and a wall facing it further on.
        floor = Place(new GameObject("Floor"), new Vector3(0, -1, 0), 345);
        floor.tag = "Floor";
        floor.AddComponent<Collider2D>();
        goal = Place(new GameObject("Goal"), new Vector3(140, 0, 0), 90);
        goal.AddComponent<Collider2D>();
        goal.AddComponent<WinController>();

        player = Place(new GameObject("Player"), Vector3.zero, 345);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        rider = Child(new GameObject("Rider"), player);
        rider.AddComponent<Collider2D>();
        rider.AddComponent<PlayerColliderController>();
        rider.AddComponent<TrailRenderer>();
        Child(new GameObject("Boost"), player).AddComponent<ParticleSystem>();
        // AddComponent sends Awake at once, so Awake sees none of the values set below; Start,
        // sent on the next frame, sees them all.
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.playerSprite = rider;
        controller.UIGlideBar = glideBar;
        controller.UIMenu = menu;
        controller.jumpForceMagnitude = 500;
        controller.glideForceMagnitude = 500;
        controller.downwardForce = 250;
        controller.speedBoostForce = 1500;
        controller.minimumSpeedBoostForce = 1000;
        controller.glideUsagePerTick = 5;
        controller.backflipBoostDuration = 1;
        controller.backflipGlideGain = 3;
        controller.minimumSpeed = 4;
        controller.glideScarfColor = new Color(1, 0.5f, 0, 1);

        camera = Place(new GameObject("Camera"), new Vector3(0, 2, -10), 0);
        FollowCamera follow = camera.AddComponent<FollowCamera>();
        follow.player = player;
        follow.verticalOffset = 2;
        // As a child of the camera, the background moves with it whenever the camera's position is
        // set.
        GameObject background = Child(new GameObject("Background"), camera);
        background.AddComponent<BackgroundController>().parallaxMagnitude = 5;
        // Layers become children in this order (Sky, Moon, Mountains, Hills), and tests reach them
        // by child index.
        Layer(background, "Sky", -10);
        Layer(background, "Moon", -9);
        Layer(background, "Mountains", -3);
        hills = Layer(background, "Hills", -2);
    }

    private static GameObject Place(GameObject obj, Vector3 position, float zRotation)
    {
        obj.transform.position = position;
        obj.transform.eulerAngles = new Vector3(0, 0, zRotation);
        return obj;
    }

    private static GameObject Child(GameObject child, GameObject parent)
    {
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static GameObject Layer(GameObject background, string name, int sortingOrder)
    {
        GameObject layer = Child(new GameObject(name), background);
        layer.AddComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        return layer;
    }
}
