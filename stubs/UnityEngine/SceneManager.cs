// Stand-in for the Unity engine's scene loading, by the methods the host adds.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    private static Dictionary<string, Action> builders = new Dictionary<string, Action>();
    private static string activeName;

    // Host side: how the scene of this name is built.
    public static void AddScene(string name, Action build) => builders[name] = build;

    public static Scene GetActiveScene() => new Scene { name = activeName };

    // Drops the loaded scene's objects, contacts and coroutines, then builds the named one afresh.
    public static void LoadScene(string name)
    {
        Engine.Clear();
        activeName = name;
        builders[name]();
    }
}
