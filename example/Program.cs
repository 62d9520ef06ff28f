/*
 * Plays the example level through a fixed script: each step holds or releases mouse buttons,
 * begins or ends contacts, then runs a number of frames and prints the menu, glide meter,
 * velocity, rotation, camera and parallax state. The run rides, flips, glides, reaches the goal,
 * restarts, crashes and quits, and exits 0 only if the quit registered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The host's part: a run of frames, with buttons and contacts as a player and physics would give.
Level.Load();
Physics2D.BeginContact(Level.player, Level.floor);
Frames(25, "riding");
Jump();
Frames(60, "backflip");
Input.SetMouseButton(0, false);
Frames(20, "air correction");
Physics2D.BeginContact(Level.player, Level.floor);
Frames(40, "landed after the flip");
Jump();
Input.SetMouseButton(0, false);
Input.SetMouseButton(1, true);
Frames(20, "gliding");
Input.SetMouseButton(1, false);
Frames(5, "glide released");
Physics2D.BeginContact(Level.player, Level.floor);
Frames(150, "landed");
Jump();
Input.SetMouseButton(0, false);
Physics2D.BeginContact(Level.player, Level.goal);
Frames(1, "goal");
// The reload clears every contact and rebuilds the objects, so the floor contact is begun again on
// the new player.
Level.player.GetComponent<PlayerController>().ReloadScene();
Frames(1, "restart");
Physics2D.BeginContact(Level.player, Level.floor);
Frames(25, "riding");
Physics2D.BeginContact(Level.rider, Level.floor);
Frames(10, "crash");
Level.player.GetComponent<PlayerController>().QuitGame();
return Application.isQuitting ? 0 : 1;

// Left pressed on the floor, then the body leaves it.
void Jump()
{
    Input.SetMouseButton(0, true);
    // The contact ends only after this frame, so the press is seen while the player still touches
    // the floor.
    Frames(1, "jump");
    Physics2D.EndContact(Level.player, Level.floor);
}

void Frames(int count, string step)
{
    for (int i = 0; i < count; i++)
    {
        Engine.Frame();
    }
    GameObject menu = Level.menu;
    string shown = menu.activeSelf ? menu.transform.GetChild(0).GetComponent<Text>().text : "hidden";
    Vector2 velocity = Level.player.GetComponent<Rigidbody2D>().velocity;
    Vector3 camera = Level.camera.transform.position;
    Console.WriteLine($"{step}: menu {shown}, meter {Level.glideBar.GetComponent<Slider>().value:0.00}, "
        + $"alpha {Level.glideBar.GetComponent<CanvasGroup>().alpha:0.00}, velocity ({velocity.x:0.00}, {velocity.y:0.00}), "
        + $"rotation {Level.player.transform.eulerAngles.z:0.0}, camera ({camera.x:0.00}, {camera.y:0.00}, {camera.z:0}), "
        + $"hills {Level.hills.transform.position.x - camera.x:0.0000}");
}
