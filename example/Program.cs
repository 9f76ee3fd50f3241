using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// dotnet run --project example -- [SCENE] [SECONDS] [BUTTON...]: builds the scene, holds the
/// buttons, runs the frame loop and prints the HUD texts each game second and what the game logs.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0].ToUpperInvariant() : Scenes.City;
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;

        Engine.Reset();
        Scenes.Register();
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-data")).FullName;
        Engine.OnLog = line => Console.WriteLine("  log: " + line);
        foreach (var button in args.Skip(2)) { CrossPlatformInputManager.SetButtonDown(button); }

        Engine.LoadScene(scene);
        for (int second = 1; second <= seconds; second++)
        {
            Engine.Run(1f);
            var hud = GameObject.FindGameObjectsWithTag("HUD").Select(go => go.GetComponent<Text>().text);
            Console.WriteLine($"[{second,3} s] " + string.Join(" | ", hud));
        }
    }
}
