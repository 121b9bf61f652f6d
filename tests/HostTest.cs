using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own data folder, and reads what the host printed.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    protected static void Run(params string[] lines) => Array.ForEach(lines, Host.Run);

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string name) => Find<TextMeshProUGUI>(name).text;

    /// <summary>
    /// From the start menu into the game, with the player lifted out of the spawns' reach.
    /// </summary>
    protected static Transform StartGame()
    {
        Host.Start(2);
        Run("click StartMenuCanvas/StartButton", "wait 6.1");
        Transform player = GameObject.Find("Player_Potato").transform;
        player.position = new Vector3(0, 100, 8);
        return player;
    }

    /// <summary>
    /// A copy of the prefab where the player stands, for the next frames.
    /// </summary>
    protected static void Touch(Transform player, GameObject prefab)
    {
        UnityEngine.Object.Instantiate(prefab, player.position, Quaternion.identity);
        Run("wait 0.04");
    }
}
