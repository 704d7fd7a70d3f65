using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine with the example's scene builders, as the program joins
/// them, and reads what the game prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        UnityPurchasing.paidProducts.Clear();
        Scenes.Install();
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Output => output.ToString();

    protected static int Count(string text, string part) => text.Split(part).Length - 1;

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The start: Splash, then Landing a second later.
    /// </summary>
    protected static void Boot()
    {
        SceneManager.LoadScene("Splash");
        Engine.Run(1.1f);
    }

    /// <summary>
    /// Boots, then loads the level as Play and Replay do, and waits until its board is shown.
    /// </summary>
    protected static void PlayLevel(int level)
    {
        Boot();
        PlayerPrefs.SetInt("levelCurrent", level);
        SceneManager.LoadScene("Level");
        Engine.Run(2.2f);
    }

    protected static GameObject Get(string name) => Engine.FindAny(name);

    protected static T Get<T>(string name) => Engine.FindAny(name).GetComponent<T>();

    protected static void Click(string name, string method, object value = null) => GameObject.Find(name).SendMessage(method, value);

    /// <summary>
    /// A collider whose parent has the given name, tag and a body, as a level's pieces are built.
    /// </summary>
    protected static Collider Piece(string parentName, string tag = "Untagged")
    {
        var parent = new GameObject(parentName) { tag = tag };
        parent.AddComponent<Rigidbody>();
        var part = new GameObject(parentName + "_collider");
        part.transform.SetParent(parent.transform);
        return part.AddComponent<Collider>();
    }
}
