// Test helper: starts the game through the host, as a person would, and runs host commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test class joins this collection, and with parallelization off they never run at the same
/// time.
/// </summary>
[CollectionDefinition("scene", DisableParallelization = true)]
public class SceneCollection { }

public abstract class GameTest : IDisposable
{
    protected readonly Host host;
    protected main game { get { return host.Game; } }

    protected GameTest()
    {
        // Each test gets its own PlayerPrefs file, so stored values such as a bookmark do not
        // carry into the next test.
        PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "drone-tests-" + Guid.NewGuid().ToString("N") + ".txt");
        host = new Host();
        Run("wait 0.5");
    }

    /// <summary>Runs host commands, one a line.</summary>
    protected void Run(string commands)
    {
        foreach (string line in commands.Split('\n'))
        {
            StringWriter output = new StringWriter();
            host.Output = output;
            host.Execute(line);
            // Each line gets its own writer, so an error is reported for the line that caused it.
            Assert.DoesNotContain("error:", output.ToString());
        }
    }

    protected string Show(string path)
    {
        object value = host.Show(path);
        return value == null ? null : value.ToString();
    }

    public void Dispose()
    {
        host.Stop();
        File.Delete(PlayerPrefs.filePath);
        // Any error the scene logged fails the test after cleanup.
        Assert.Empty(Scene.Errors);
    }
}
