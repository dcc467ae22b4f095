using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, a fresh save folder and no loaded tables or save.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataPath;

    protected EngineTest()
    {
        EngineHost.Reset();
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        EngineHost.PersistentDataPath = dataPath;
        ResetPlainSingletons();
    }

    /// <summary>Forgets every SingletonBase instance (tables, save, settings), so the next use loads it again.</summary>
    protected static void ResetPlainSingletons()
    {
        foreach (Type type in typeof(PlayerData).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericTypeDefinition() == typeof(SingletonBase<>))
                {
                    t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                    break;
                }
            }
        }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
