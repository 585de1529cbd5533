using System;
using System.IO;
using System.Reflection;
using StandIn;
using Xunit;

// The engine stand-in and the game keep their state in statics, as in the player: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a new run of the player: a reset engine, the game's statics back to their
/// initial values and an empty save folder of its own.
/// </summary>
public abstract class Fresh : IDisposable
{
    protected readonly string saveFolder;

    protected Fresh()
    {
        saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Restart();
    }

    /// <summary>
    /// A new run of the player that keeps the save folder, as quitting and starting again would.
    /// </summary>
    protected void Restart()
    {
        Host.Reset();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            bool readOnly = false;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral) continue;
                if (f.IsInitOnly) { readOnly = true; continue; }
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            if (!readOnly && type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
        }
        Host.PersistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }
}
