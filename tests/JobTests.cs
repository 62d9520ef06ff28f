/*
 * Tests the player controller and its helpers on the example level with xUnit, each test starting
 * from a freshly loaded scene. The constructor releases both buttons and runs a frame so the
 * release reaches the last-frame input state. It then loads the level and runs one more frame so
 * every script gets Start, and keeps the player's pieces, the floor normal and the slope tangent.
 * Tests drive input and contacts as Program does, then check velocity, rotation, meter, menu,
 * camera and background after counted frames.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs, on the example's level, each from a fresh load.
public class JobTests
{
    private Transform player;
    private Rigidbody2D body;
    private PlayerController controller;
    private Slider meter;
    private Vector2 normal;
    private Vector2 tangent;

    public JobTests()
    {
        Input.SetMouseButton(0, false);
        Input.SetMouseButton(1, false);
        Engine.Frame();
        Level.Load();
        Engine.Frame();
        player = Level.player.transform;
        body = Level.player.GetComponent<Rigidbody2D>();
        controller = Level.player.GetComponent<PlayerController>();
        meter = Level.glideBar.GetComponent<Slider>();
        // With the floor at 345°, normal is about (0.259, 0.966), and tangent (normal turned a
        // quarter clockwise) is about (0.966, -0.259): along the slope, down to the right.
        normal = Level.floor.transform.up;
        tangent = new Vector2(normal.y, -normal.x);
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    private static void AssertNear(Vector2 expected, Vector2 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    [Fact]
    public void JumpPushesAlongUpOnFloorOnly()
    {
        Physics2D.BeginContact(Level.player, Level.floor);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Vector2 jumped = body.velocity;
        // The jump force of 500 times deltaTime 0.02 gives a speed of 10 along the player's up.
        AssertNear(player.up * 10, jumped);

        Physics2D.EndContact(Level.player, Level.floor);
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Input.SetMouseButton(0, true);
        Engine.Frame();
        AssertNear(jumped, body.velocity);
    }

    [Fact]
    public void SpinningHalfATurnMarksAFlip()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // Holding left turns the player 5.32° in one frame, from 345 to 350.32.
        Assert.Equal(350.32f, player.eulerAngles.z, 2);
        Frames(30);
        Assert.DoesNotContain("Backflipped.", log.ToString());
        Frames(10);
        // The flip is logged only after more than 31 spinning frames and by the 41st.
        Assert.Contains("Backflipped.", log.ToString());
    }

    [Fact]
    public void LandingRewardsAFlipOnly()
    {
        ParticleSystem particles = player.GetComponentInChildren<ParticleSystem>();
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Physics2D.BeginContact(Level.player, Level.floor);
        // Landing one frame after the jump, with no flip, starts no boost and leaves the body
        // still and the meter empty.
        Engine.Frame();
        Assert.False(particles.isPlaying);
        Assert.Equal(0, body.velocity.magnitude);
        Assert.Equal(0, meter.value);

        Physics2D.EndContact(Level.player, Level.floor);
        Frames(40);
        Physics2D.BeginContact(Level.player, Level.floor);
        Engine.Frame();
        Assert.True(particles.isPlaying);
        // After a 40-frame spin the landing boosts along the slope: speedBoostForce 1500 × 0.0004
        // = 0.6.
        AssertNear(tangent * 0.6f, body.velocity);
        Frames(40);
        // backflipGlideGain 3 fills the meter to 3, and by then the bar is partly shown.
        Assert.Equal(3, meter.value, 1);
        Assert.InRange(Level.glideBar.GetComponent<CanvasGroup>().alpha, 0.3f, 0.5f);
        Frames(20);
        Assert.False(particles.isPlaying);
    }

    [Fact]
    public void GlideLiftsOnTheMeterAndStopsWhenEmpty()
    {
        TrailRenderer trail = Level.rider.GetComponent<TrailRenderer>();
        CanvasGroup bar = Level.glideBar.GetComponent<CanvasGroup>();
        meter.value = 2;
        Input.SetMouseButton(1, true);
        Engine.Frame();
        Assert.Equal(controller.glideScarfColor, trail.startColor);
        Assert.True(body.velocity.y < 0);
        Frames(15);
        Assert.True(body.velocity.y > 0);
        // Gliding uses glideUsagePerTick 5 × 0.02 = 0.1 a frame, so after 16 frames 2 − 1.6 = 0.4
        // remains.
        Assert.Equal(0.4f, meter.value, 2);
        Frames(5);
        float lift = body.velocity.y;
        Frames(5);
        // Once the meter is empty, gliding adds no lift and the scarf colour is white again.
        Assert.Equal(lift, body.velocity.y);
        Assert.Equal(Color.white, trail.startColor);

        Input.SetMouseButton(1, false);
        Frames(55);
        float alpha = bar.alpha;
        Frames(5);
        Assert.True(bar.alpha < alpha);

        // A second press within the ramp still ends at the full force.
        meter.value = 2;
        Input.SetMouseButton(1, true);
        Engine.Frame();
        Input.SetMouseButton(1, false);
        Engine.Frame();
        Input.SetMouseButton(1, true);
        Frames(20);
        Assert.Equal(500, controller.glideForceMagnitude);
    }

    [Fact]
    public void AirCorrectionTurnsTowardFloorUnlessSpinning()
    {
        player.eulerAngles = new Vector3(0, 0, 30);
        Engine.Frame();
        Assert.Equal(29, player.eulerAngles.z, 2);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // With no button the player turns 1° back toward the floor's angle; holding left instead
        // adds the 5.32° spin step, 29 + 5.32 = 34.32, with no correction.
        Assert.Equal(34.32f, player.eulerAngles.z, 2);
    }

    [Fact]
    public void RidingPressesIntoSlopeAndKeepsUpSpeed()
    {
        Physics2D.BeginContact(Level.player, Level.floor);
        Engine.Frame();
        // 0.0004 is deltaTime 0.02 squared; the expected push is downwardForce 250 into the slope
        // and minimumSpeedBoostForce 1000 along it, which gives 0.1 and 0.4.
        AssertNear((-normal * 250 + tangent * 1000) * 0.0004f, body.velocity);

        Input.SetMouseButton(0, true);
        Engine.Frame();
        Vector2 jumped = body.velocity;
        Input.SetMouseButton(1, true);
        Engine.Frame();
        AssertNear(jumped, body.velocity);

        controller.enable_Debug_ManualBoosting = true;
        Engine.Frame();
        // The debug flag adds the 1500 boost, 0.6 along the slope, while both buttons are still
        // held.
        AssertNear(jumped + tangent * 0.6f, body.velocity);
    }

    // Both begin on the floor, where a click would jump.
    [Fact]
    public void RiderOnFloorCrashesOnce()
    {
        Physics2D.BeginContact(Level.player, Level.floor);
        Physics2D.BeginContact(Level.rider, Level.floor);
        // The crash takes the rider off the player and gives it a body of its own.
        Assert.False(Level.rider.transform.parent);
        Assert.True(Level.rider.GetComponent<Rigidbody2D>());
        AssertMenuAndStop("You Died");

        Physics2D.EndContact(Level.rider, Level.floor);
        Physics2D.BeginContact(Level.rider, Level.floor);
        AssertMenuAndStop("You Died");
    }

    [Fact]
    public void PlayerAtGoalWins()
    {
        Physics2D.BeginContact(Level.player, Level.floor);
        body.velocity = new Vector2(5, 0);
        Physics2D.BeginContact(Level.rider, Level.goal);
        // The rider touching the goal does not win; only the player's contact does, and that
        // contact stops the body.
        Assert.False(Level.menu.activeSelf);
        Physics2D.BeginContact(Level.player, Level.goal);
        Assert.Equal(0, body.velocity.magnitude);
        AssertMenuAndStop("YOU WIN!");
    }

    private void AssertMenuAndStop(string text)
    {
        Assert.True(Level.menu.activeSelf);
        Assert.Equal(text, Level.menu.transform.GetChild(0).GetComponent<Text>().text);
        // Once the menu shows, a left click on the floor gives no jump and the body stays still.
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Assert.Equal(0, body.velocity.magnitude);
    }

    [Fact]
    public void RestartBuildsTheSceneAfresh()
    {
        controller.Win();
        controller.ReloadScene();
        Assert.NotSame(player, Level.player.transform);
        Assert.False(Level.menu.activeSelf);
    }

    [Fact]
    public void QuitMarksTheApplicationQuitting()
    {
        controller.QuitGame();
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void CameraFollowsUntilDeath()
    {
        body.velocity = new Vector2(3, 1);
        Frames(10);
        Vector3 camera = Level.camera.transform.position;
        // After 10 frames the camera sits over the player, 2 above it, at z -10.
        Assert.Equal(player.position.x, camera.x, 3);
        Assert.Equal(player.position.y + 2, camera.y, 3);
        Assert.Equal(-10, camera.z);

        Physics2D.BeginContact(Level.rider, Level.floor);
        float hillsX = Level.hills.transform.position.x;
        Frames(5);
        Assert.Equal(camera, Level.camera.transform.position);
        Assert.Equal(hillsX, Level.hills.transform.position.x);
    }

    // Sky, Moon, Mountains (order -3), Hills (-2), from the camera.
    [Fact]
    public void LayersShiftByDepthButMoonAndSkyDoNot()
    {
        body.velocity = new Vector2(10, 0);
        // Layers are given in child order; only Mountains and Hills shift against the camera, and
        // after a win none of them do.
        AssertLayersShifted(new[] { 0, 0, -50f / 30000, -50f / 20000 });
        controller.Win();
        AssertLayersShifted(new float[4]);
    }

    private static void AssertLayersShifted(float[] shift)
    {
        Transform background = Level.hills.transform.parent;
        float[] before = new float[4];
        for (int i = 0; i < 4; i++)
        {
            // Positions are measured relative to the camera, which carries the background, so only
            // the parallax shift is left, compared to five decimal places.
            before[i] = background.GetChild(i).position.x - Level.camera.transform.position.x;
        }
        Engine.Frame();
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(before[i] + shift[i], background.GetChild(i).position.x - Level.camera.transform.position.x, 5);
        }
    }
}
