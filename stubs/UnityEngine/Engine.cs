// Stand-in for the Unity engine: the loaded scene, its frame step, time, input and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    private static List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
    private static List<IEnumerator> coroutines = new List<IEnumerator>();

    // Host side: one frame, in Unity's order.
    public static void Frame()
    {
        foreach (MonoBehaviour behaviour in unstarted.ToArray())
        {
            unstarted.Remove(behaviour);
            Send(behaviour, "Start");
        }
        SendAll("FixedUpdate");
        Physics2D.Simulate();
        SendAll("Update");
        foreach (IEnumerator routine in coroutines.ToArray())
        {
            bool waiting = routine.Current is WaitForSeconds wait && Time.time < wait.until;
            if (!waiting && !routine.MoveNext())
            {
                coroutines.Remove(routine);
            }
        }
        SendAll("LateUpdate");
        Input.EndFrame();
        Time.time += Time.deltaTime;
    }

    internal static void Awake(MonoBehaviour behaviour)
    {
        Send(behaviour, "Awake");
        unstarted.Add(behaviour);
    }

    // Runs to the first yield at once, the rest once a frame.
    internal static void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add(routine);
        }
    }

    internal static void Clear()
    {
        objects.Clear();
        unstarted.Clear();
        coroutines.Clear();
        Physics2D.contacts.Clear();
    }

    // Messages go by name to each script's methods, private ones too.
    internal static void SendTo(GameObject obj, string message, params object[] args)
    {
        foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
        {
            Send(behaviour, message, args);
        }
    }

    // Every component of type T in the loaded scene.
    internal static T[] All<T>() => objects.SelectMany(obj => obj.components).OfType<T>().ToArray();

    private static void SendAll(string message)
    {
        foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
        {
            Send(behaviour, message);
        }
    }

    private static void Send(MonoBehaviour behaviour, string message, params object[] args)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        behaviour.GetType().GetMethod(message, flags)?.Invoke(behaviour, args);
    }
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime => 0.02f;
}

public static class Input
{
    private static bool[] held = new bool[3];
    private static bool[] heldLastFrame = new bool[3];

    // Host side: the player holds a mouse button down or lets it go.
    public static void SetMouseButton(int button, bool down) => held[button] = down;

    public static bool GetMouseButton(int button) => held[button];

    public static bool GetMouseButtonDown(int button) => held[button] && !heldLastFrame[button];

    public static bool GetMouseButtonUp(int button) => !held[button] && heldLastFrame[button];

    internal static void EndFrame() => held.CopyTo(heldLastFrame, 0);
}

public class WaitForSeconds
{
    internal float until;

    public WaitForSeconds(float seconds)
    {
        until = Time.time + seconds;
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    // Host side: set once Quit is called, for the host to stop on.
    public static bool isQuitting { get; private set; }

    public static void Quit() => isQuitting = true;
}
