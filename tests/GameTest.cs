using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in and the scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start does: the host's scenes, its commands and the stand-in's frame loop,
/// with a PlayerPrefs file of the test's own and what is printed kept for reading.
/// </summary>
public abstract class GameTest : IDisposable
{
    // The taps of ../shared/JOBS.md on a 640x960 screen.
    protected const string StartTap = "tap 490 585", SettingsTap = "tap 490 405", MoreTap = "tap 490 170",
        MusicTap = "tap 420 655", FxTap = "tap 420 550", RateTap = "tap 320 465", InstructionsTap = "tap 320 360",
        BackTap = "tap 320 255", GameOverTap = "tap 490 230", LeaveTap = "tap 586 37";

    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    protected readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;

    protected GameTest()
    {
        Console.SetOut(output);
        Console.SetError(errors);
        Input.acceleration = Vector3.zero;
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        File.Delete(prefs);
    }

    /// <summary>Starts the game and waits out the splash, so the menu shows.</summary>
    protected void Boot(int width = 640, int height = 960, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Host.Start(width, height, platform, prefs);
        Do("wait 2.1");
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Do(command);
    }

    protected static Player Player => Object.FindObjectOfType<Player>();

    protected static string[] Pickups => Object.FindObjectsOfType<PowerUp>().Select(p => p.gameObject.name).ToArray();

    protected int Ads => output.ToString().Split('\n').Count(l => l == "Advertisement: full-screen ad shown");
}
