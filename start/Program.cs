using System;
using System.Globalization;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the host's part. It registers the build's scenes, loads scene 0 (whose Loader
/// creates the managers), runs the player loop for a while or until the game quits, and prints
/// what the host sees.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;

        Prefabs.RegisterScenes();
        Host.LoadScene(0);
        Host.Run(seconds);

        Console.WriteLine("Active scene:     " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Managers alive:   " + string.Join(", ", Alive()));
        Console.WriteLine("Saved progress:   next stage " + GameManager.nextStage + ", tokens " + DataManager.gameData.tokens +
                          ", score " + DataManager.gameData.score);
        Console.WriteLine("Saved in:         " + Path.Combine(Application.persistentDataPath, "gameData.json"));
        Console.WriteLine("Quit requested:   " + Host.QuitRequested);
        foreach (string error in Host.Errors) Console.Error.WriteLine(error);
        return Host.Errors.Count == 0 ? 0 : 1;
    }

    static string[] Alive()
    {
        return new[]
        {
            Named("GameManager", GameManager.instance), Named("UIcontrol", UIcontrol.instance),
            Named("SoundManager", SoundManager.instance), Named("PoolManager", PoolManager.instance),
            Named("TutorialManager", TutorialManager.instance), Named("EventManager", EventManager.instance),
            Named("SteamManager", SteamManager.s_instance), Named("AchivmentsController", AchivmentsController.instance)
        };
    }

    static string Named(string name, MonoBehaviour manager)
    {
        return manager != null ? name : name + " (missing)";
    }
}
