using System;
using System.Collections.Generic;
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
        foreach (var initial in Initial)
        {
            object value = initial.Value;
            bool fresh = value != null && !(value is string) && !value.GetType().IsValueType;
            initial.Key.SetValue(null, fresh ? Activator.CreateInstance(value.GetType()) : value);
        }
        Host.PersistentDataPath = saveFolder;
    }

    // The game's statics as the first run found them; collections come back as new empty ones.
    static readonly Dictionary<FieldInfo, object> Initial = new Dictionary<FieldInfo, object>();

    static Fresh()
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) Initial[f] = f.GetValue(null);
        }
    }

    public void Dispose()
    {
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }
}
