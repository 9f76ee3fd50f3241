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
        int framesPerSecond = (int)System.Math.Round(1 / Engine.FixedStep);
        for (int frame = 1; frame <= seconds * framesPerSecond; frame++)
        {
            Engine.Step();
            if (frame == 1) { ChooseWeapons(); }
            if (frame % framesPerSecond == 0)
            {
                var hud = GameObject.FindGameObjectsWithTag("HUD").Select(go => go.GetComponent<Text>().text);
                Console.WriteLine($"[{frame / framesPerSecond,3} s] " + string.Join(" | ", hud));
            }
        }
    }

    /// <summary>As a player would: with no gun yet, takes an armed character and the first gun for each hand from the menu.</summary>
    static void ChooseWeapons()
    {
        foreach (var name in new[] { "drpWear", "drpLeftWeapon", "drpRightWeapon" })
        {
            var dropdown = GameObject.Find(name)?.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.value == 0) { dropdown.value = 1; }
        }
    }
}
