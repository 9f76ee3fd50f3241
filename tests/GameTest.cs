using System;
using System.IO;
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

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = DataPath;
        foreach (var type in new[] { typeof(PlayerProfile), typeof(GS), typeof(CharacterSetter), typeof(ExtMet) })
        {
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly) { f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null); }
            }
            type.TypeInitializer?.Invoke(null, null);
        }
    }

    public void Dispose() => Directory.Delete(DataPath, true);
}
