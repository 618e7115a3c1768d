using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game as the host starts it: a fixed seed, a save folder of its own, the host's
/// scenes and command runner, and the console lines it printed.
/// </summary>
public sealed class Play
{
    public readonly StringWriter Output = new StringWriter();
    public readonly string SaveFolder;
    readonly Commands commands;

    public Play(string scene = "gameplay", string saveFolder = null, int seed = 1)
    {
        SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Application.persistentDataPath = SaveFolder;
        Application.quitRequested = false;
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(seed);
        Engine.Output = Output.WriteLine;
        Scenes.Register();
        SceneManager.Load(scene);
        commands = new Commands(Output);
    }

    /// <summary>Runs host command lines.</summary>
    public Play Do(params string[] lines)
    {
        foreach (string line in lines) commands.Run(line);
        return this;
    }

    public string Screen()
    {
        Output.GetStringBuilder().Clear();
        commands.Show();
        return Output.ToString();
    }

    /// <summary>Starts the program again on the same save folder.</summary>
    public Play Restart() => new Play(saveFolder: SaveFolder);

    public GameManager Manager => Commands.Manager;
    public GameGenerator Generator => Commands.Generator;
    public Character Player => Manager.Player1.GetComponent<Character>();
    public string SaveFile => File.ReadAllText(Path.Combine(SaveFolder, "main.txt"));

    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
}
