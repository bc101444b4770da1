using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the games' statics are global, as in one Unity player: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and a persistent data folder of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "unity-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected EngineTest()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Console.SetOut(Log);
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
