/*
 * Checks game rules after booting the game: top-three score insertion, restoring defaults when a
 * preferences key is missing, the pickup spawn cycle, motor sound with effects off, and the error
 * logged for a missing music source.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void InsertScoreKeepsTheTopThreeSorted()
    {
        Boot();
        Preferences preferences = Preferences.Instance;
        preferences.score = new[] { 50, 30, 10 };

        // 40 goes in between 50 and 30 and pushes 10 out, while the later 30 and 5 leave the
        // scores unchanged.
        preferences.InsertScore(40);
        Assert.Equal(new[] { 50, 40, 30 }, preferences.score);
        preferences.InsertScore(30);
        Assert.Equal(new[] { 50, 40, 30 }, preferences.score);
        preferences.InsertScore(5);
        Assert.Equal(new[] { 50, 40, 30 }, preferences.score);
    }

    [Fact]
    public void OneMissingKeyWritesEveryDefault()
    {
        // Only score_1 is missing, yet the asserts expect all five keys back at their defaults.
        PlayerPrefs.Open(prefs);
        PlayerPrefs.SetInt("fxenabled", 0);
        PlayerPrefs.SetInt("musicenabled", 0);
        PlayerPrefs.SetInt("score_0", 50);
        PlayerPrefs.SetInt("score_2", 10);

        Boot();
        Assert.True(Preferences.Instance.fxEnabled && Preferences.Instance.musicEnabled);
        Assert.Equal(new[] { 1, 1, 0, 0, 0 }, new[] { "fxenabled", "musicenabled", "score_0", "score_1", "score_2" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void EveryThirdPickupLaneSpawnsInTheClockCoinSackCycle()
    {
        Boot();
        // Forty-two calls yield the fourteen pickups named below, one per third call.
        for (int call = 0; call < 42; call++)
            LevelManager.Instance.CallAddOn(Vector3.zero);

        Assert.Equal("Clock Coin Coin Coin Clock Coin Coin Coin Clock Coin Coin Coin Sack Clock", string.Join(" ", Pickups));
    }

    [Fact]
    public void TheMotorIsSilentWithFxOff()
    {
        Boot();
        // Effects are turned off before the run starts.
        Do(SettingsTap, FxTap, BackTap, StartTap, "wait 0.1");
        Assert.False(Player.motor_sound.isPlaying);
    }

    [Fact]
    public void AnUnsetMusicSourceLogsAnError()
    {
        Host.Start(640, 960, RuntimePlatform.LinuxPlayer, prefs);
        // Polls until the SoundManager exists, so that its source can be cleared.
        while (!Object.FindObjectOfType<SoundManager>())
            Do("wait 0.02");
        Object.FindObjectOfType<SoundManager>().Menu = null;

        Do("wait 0.02");
        Assert.Contains("Menu_Source not setted!", errors.ToString());
    }
}
