using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using DefItems;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new run of the app would: an empty engine, the game's static state as
/// loaded, and an empty persistent data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Directory.CreateTempSubdirectory("game").FullName;

    /// <summary>The game's static fields as loaded, before any test ran.</summary>
    static readonly (FieldInfo Field, object Value)[] Initial = new[] { typeof(PlayerProfile), typeof(GS), typeof(CharacterSetter), typeof(ExtMet) }
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = DataPath;
        foreach (var (field, value) in Initial) { field.SetValue(null, value is IList list ? Activator.CreateInstance(value.GetType(), list) : value); }
    }

    public void Dispose() => Directory.Delete(DataPath, true);

    /// <summary>Loads one of the example's scenes.</summary>
    protected static void Load(string scene)
    {
        Scenes.Register();
        Engine.LoadScene(scene);
    }

    /// <summary>Turns the city's spawners off, so only the objects a test places act.</summary>
    protected static void StopSpawners(params string[] spawners)
    {
        foreach (var name in spawners.Length > 0 ? spawners : new[] { "AddEnemies", "AddHuman", "InitializedCity" }) { GameObject.Find(name).SetActive(false); }
    }

    /// <summary>Puts the zombie before the player at z, with life for more than one hit, and holds Fire1.</summary>
    protected static void MeleeZombieAt(float z)
    {
        StopSpawners();
        GameObject.Find("Zombies").transform.position = new Vector3(0, 200, z);
        Engine.Step();
        Anim("Zombies").SetInteger("CurrentLife", 1000);
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonDown("Fire1");
    }

    protected static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    protected static Animator Anim(string name) => GameObject.Find(name).GetComponent<Animator>();

    protected static string Hud(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
}
