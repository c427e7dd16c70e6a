using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share the engine's statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty scene with the game's scene builders registered and no key held.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Console.SetError(TextWriter.Null);
        Engine.HasQuit = false;
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
            Input.SetKey(key, false);
        Game.Register();
        Engine.Load(-1);
    }

    protected static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>A tagged sphere placed in the running scene.</summary>
    protected static Collider Body(string tag, Vector3 position, bool isTrigger = false)
    {
        GameObject body = new GameObject(tag) { tag = tag };
        body.transform.position = position;
        Collider collider = body.AddComponent<Collider>();
        collider.isTrigger = isTrigger;
        return collider;
    }
}
