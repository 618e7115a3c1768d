// The start: a stand-in for the Unity player. It builds the "loading" scene, then reads one
// command a line from standard input (see README.md) until quit or the end of the input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = "save";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            if (args[i] == "--save") save = args[i + 1];
        }
        Application.persistentDataPath = save;
        Scenes.Register();
        SceneManager.Load("loading");
        var commands = new Commands(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && commands.Run(line)) { }
    }
}
