/*
 * Each test starts the game through Host and drives it with the same text commands the console
 * start reads. It then checks the printed screen, the scripts' static instances, the PlayerPrefs
 * file and the captured console output. Time moves forward only through "wait" and the one 0.02 s
 * frame that each input command runs, so every wait here is a count of frames. Some tests reach
 * past the commands to force a state at a known frame: they instantiate prefabs directly, or set
 * the player's time and coins.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job of ../shared/JOBS.md, run from the start's scenes and commands.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void J1_SplashShowsTheBannerThenLoadsTheMenu()
    {
        // Start is called without Boot so the splash can be seen. The 1.9 s wait is 95 frames,
        // still under the 2 s banner time.
        Host.Start(640, 960, RuntimePlatform.LinuxPlayer, prefs);
        Do("wait 1.9");
        Assert.Equal("splash: banner (-1, -1, 642, 962) shown", Host.Show());

        // Ten more frames pass 2 s, and the game scene is swapped in at the end of the frame that
        // asks for it.
        Do("wait 0.2");
        Assert.Contains("scene 1 loaded", output.ToString());
        // The newline right after GUI_MainMenu checks that it is the only element shown.
        Assert.Contains("shown: GUI_MainMenu\n", Host.Show());
    }

    [Fact]
    public void J2_MainMenuOpensTheStoreSettingsAndARound()
    {
        Boot();
        Assert.Contains("shown: GUI_MainMenu\n", Host.Show());
        Assert.True(SoundManager.Instance.Menu.isPlaying);

        Do(MoreTap);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.test.com&hl=sr", output.ToString());
        Do(SettingsTap);
        Assert.Equal(Main.MainStates.SETTINGS, Main.Instance.mainstate);
        // Each command in one Do call runs its own frame, in order.
        Do(BackTap, StartTap);
        Assert.Equal(Main.MainStates.GAME, Main.Instance.mainstate);
        // Player tests true here because FindObjectOfType found a Player once the round began.
        Assert.True(Player);
    }

    [Fact]
    public void J3_SettingsToggleAndSaveMusicAndFx()
    {
        Boot();
        Do(SettingsTap);
        Assert.Contains("shown: GUI_Settings GUI_Settings_MUSICON\n", Host.Show());

        // One extra frame follows each tap before the music state and the saved value are read.
        Do(MusicTap, "wait 0.02");
        Assert.Contains("shown: GUI_Settings GUI_Settings_MUSICOFF\n", Host.Show());
        Assert.False(SoundManager.Instance.Menu.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("musicenabled"));
        Do(MusicTap, "wait 0.02");
        Assert.True(SoundManager.Instance.Menu.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("musicenabled"));

        Do(FxTap);
        Assert.False(Preferences.Instance.fxEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt("fxenabled"));

        Do(RateTap);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.test.billiard&hl=sr", output.ToString());
        Do(InstructionsTap);
        Assert.Equal(Main.MainStates.TUTORIAL, Main.Instance.mainstate);
    }

    [Fact]
    public void J4_TutorialGoesBackOnlyFromItsTapArea()
    {
        Boot();
        // A tap at 320 100 leaves the tutorial showing, while 320 600 goes back to settings.
        Do(SettingsTap, InstructionsTap, "tap 320 100");
        Assert.Contains("shown: GUI_Tutorial\n", Host.Show());

        Do("tap 320 600");
        Assert.Equal(Main.MainStates.SETTINGS, Main.Instance.mainstate);
    }

    [Fact]
    public void J5_ARoundSpawnsCarsThatDriveByWhileTimeRunsDown()
    {
        Boot();
        Do(StartTap);
        Player player = Player;
        Assert.Equal("(0.00, 0.00, -6.00)", player.transform.position.ToString());

        // Nothing is spawned in the first 1.9 s. By 2.1 s the first car appears between z 12 and
        // 13, and a second later it has come to between 6 and 9.
        Do("wait 1.9");
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Do("wait 0.2");
        Enemy first = Object.FindObjectsOfType<Enemy>().First();
        Assert.InRange(first.transform.position.z, 12f, 13f);
        Do("wait 1");
        Assert.InRange(first.transform.position.z, 6f, 9f);

        string screen = Host.Show();
        // The int cast truncates the clock text, so a CheckTime of 27.9 is expected to show as
        // "27".
        Assert.Contains($"GUI_GXClock \"{(int)player.CheckTime}\" GUI_GXCoin \"{player.Coins}\"", screen);
        Assert.Contains("road offset (0.00, -1.5", screen);
        Assert.EndsWith("playing: Level motor", screen);

        // After seven more seconds the first car is gone from the scene, while later ones are
        // still on the road.
        Do("wait 7");
        Assert.DoesNotContain(first, Object.FindObjectsOfType<Enemy>());
        Assert.NotEmpty(Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void J6_KeysSteerThePlayer()
    {
        Boot();
        Assert.Equal(10f, Camera.mainCamera.orthographicSize);
        Do(StartTap);

        foreach (var (key, side) in new[] { ("RightArrow", 1), ("D", 1), ("LeftArrow", -1), ("A", -1) })
        {
            float x = Player.transform.position.x;
            // The press and release commands have 25 frames between them, then 5 more frames run.
            // Each key is expected to move the player 2 to 3 units to its side.
            Do("press " + key, "wait 0.5", "release " + key, "wait 0.1");
            Assert.InRange(side * (Player.transform.position.x - x), 2f, 3f);
        }
    }

    [Fact]
    public void J6_TiltSteersOnAndroidOverTheKeys()
    {
        Boot(platform: RuntimePlatform.Android);
        Assert.Equal(12f, Camera.mainCamera.orthographicSize);

        // On Android a tilt of -0.5 moves the player left, to x between -3 and -2, even though
        // RightArrow was pressed.
        Do(StartTap, "press RightArrow", "tilt -0.5", "wait 1");
        Assert.InRange(Player.transform.position.x, -3f, -2f);
    }

    [Fact]
    public void J7_HitsCostTimeAndPickupsPay()
    {
        Boot();
        Do(StartTap);
        Player player = Player;
        LevelManager level = LevelManager.Instance;

        // This car sits 4.1 units ahead of the player (at z -6) on z. That is just past the 4-unit
        // reach at which two 4-deep car boxes overlap, so the hit comes in a later frame.
        Enemy car = Object.Instantiate(level.enemys[0], new Vector3(0, 0, -1.9f), Quaternion.identity).GetComponent<Enemy>();
        car.SetSpeed(4);
        Do("wait 0.1");
        Assert.InRange(player.CheckTime, 24.8f, 24.95f);
        Assert.False(car.normal.enabled);
        Assert.True(car.crashed.enabled);
        Assert.False(car.collisor.enabled);
        Assert.Equal(16f, car.speedAcceleration);

        // A pickup placed on the player overlaps at once. The coin is expected to add 25 and the
        // sack 100 more, giving 125.
        Object.Instantiate(level.add_coin, player.transform.position, Quaternion.identity);
        Do("wait 0.02");
        Assert.Equal(25, player.Coins);
        Object.Instantiate(level.add_sack, player.transform.position, Quaternion.identity);
        Do("wait 0.02");
        Assert.Equal(125, player.Coins);
        level.CallClockOn(player.transform.position);
        Do("wait 0.02");
        Assert.Equal(30f, player.CheckTime);
        // Every pickup collected above has left the scene.
        Assert.Empty(Pickups);
    }

    [Fact]
    public void J8_OneRescueClockEachTimeTimeFallsToThree()
    {
        Boot();
        Do(StartTap);
        // Starting from 3.1, a 0.6 s wait (30 frames) takes the time below 3, and exactly one
        // clock appears in a pattern lane.
        Player.CheckTime = 3.1f;
        Do("wait 0.6");
        Assert.Equal(new[] { "Clock" }, Pickups);
        Assert.Contains(Object.FindObjectOfType<PowerUp>().transform.position.x, new[] { -2.5f, 0f, 2.5f });

        // Crossing 3 again gives a second clock. The first one is still on the road.
        Player.CheckTime = 3.5f;
        Do("wait 0.6");
        Assert.Equal(new[] { "Clock", "Clock" }, Pickups);

        // A pattern with no pickup lanes gives no clock and no error; the next frame draws again.
        LevelManager level = LevelManager.Instance;
        CallArray[] patterns = level.callArray;
        level.callArray = new[] { new CallArray { enemy_position = new float[0], addcall_position = new float[0] } };
        Player.CheckTime = 3.1f;
        Do("wait 0.2");
        Assert.Empty(errors.ToString());
        Assert.Equal(2, Pickups.Length);
        level.callArray = patterns;
        // The time is still below 3, so a single frame with the patterns restored gives the third
        // clock.
        Do("wait 0.02");
        Assert.Equal(new[] { "Clock", "Clock", "Clock" }, Pickups);
    }

    [Fact]
    public void J9_TheRoundEndsIntoTheScoresAndAFreshRound()
    {
        Boot();
        Do(StartTap, "wait 0.1");
        // With 75 coins and no time left, two frames are enough for game over, and 75 is stored as
        // score_0.
        Player.Coins = 75;
        Player.CheckTime = 0;
        Do("wait 0.04");
        Assert.Contains("shown: GUI_GameOver\n", Host.Show());
        Assert.Equal(new[] { 75, 0, 0 }, Preferences.Instance.score);
        Assert.Equal(75, PlayerPrefs.GetInt("score_0"));

        // The first tap on game over shows the three scores, and the second returns to the menu.
        Do(GameOverTap);
        Assert.Contains("GUI_Score1 \"1 ... 75\" GUI_Score2 \"2 ... 0\" GUI_Score3 \"3 ... 0\"", Host.Show());
        Do(GameOverTap);
        Assert.Equal(Main.MainStates.MENU, Main.Instance.mainstate);

        Do(StartTap, "wait 0.1");
        // A second round has just one Player, whose coins start at 0 and whose time is close to 30
        // again.
        Assert.Single(Object.FindObjectsOfType<Player>());
        Assert.Equal(0, Player.Coins);
        Assert.InRange(Player.CheckTime, 29.8f, 30f);
    }

    [Fact]
    public void J10_LeavingARoundClearsTheRoad()
    {
        Boot();
        Do(StartTap, "wait 2.5");
        Assert.NotEmpty(Object.FindObjectsOfType<Enemy>());

        Do(LeaveTap);
        Assert.Equal(Main.MainStates.MENU, Main.Instance.mainstate);
        Assert.False(Player);
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Assert.Empty(Pickups);
    }

    [Fact]
    public void J11_SettingsAndScoresAreReadBackAtTheNextStart()
    {
        Boot();
        Assert.True(Preferences.Instance.fxEnabled && Preferences.Instance.musicEnabled);
        Assert.Equal(new[] { 0, 0, 0 }, Preferences.Instance.score);
        Do(SettingsTap, MusicTap, FxTap, BackTap, StartTap, "wait 0.1");
        Player.Coins = 50;
        Player.CheckTime = 0;
        Do("wait 0.02");

        // The second Boot reads the same prefs file, so music and fx stay off and the 50 is listed
        // as the best score.
        Boot();
        Assert.False(Preferences.Instance.fxEnabled || Preferences.Instance.musicEnabled);
        Assert.Equal(new[] { 50, 0, 0 }, Preferences.Instance.score);
    }

    [Fact]
    public void J12_TheLayoutScalesWithTheScreen()
    {
        Boot();
        string[] small = Layout(GUIManager.Instance);

        // At 1280x1920 the Start rect (780, 1020, 400, 300) is exactly twice (390, 510, 200, 150).
        // J14 uses the edges of that smaller rect.
        Boot(1280, 1920);
        Assert.Equal(new Rect(780, 1020, 400, 300), GUIManager.Instance.GUI_MainMenu_Start);
        Assert.Equal(small, Layout(GUIManager.Instance));

        // These taps are the 640x960 settings and music taps doubled: 490 405 becomes 980 810, and
        // 420 655 becomes 840 1310.
        Do("tap 980 810", "tap 840 1310");
        Assert.False(Preferences.Instance.musicEnabled);
    }

    // Every rect, inset and offset of the GUIManager, halved back to 640x960.
    static string[] Layout(GUIManager gui)
    {
        // half is the scale over 640: 1 at 640 wide and 2 at 1280. Fields that are not a rect,
        // texture or text give an empty string.
        float half = Screen.width / 640f;
        return typeof(GUIManager).GetFields().Select(f => f.GetValue(gui) switch
        {
            Rect r => new Rect(r.x / half, r.y / half, r.width / half, r.height / half).ToString(),
            GUITexture t => new Rect(t.pixelInset.x / half, t.pixelInset.y / half, t.pixelInset.width / half, t.pixelInset.height / half).ToString(),
            GUIText t => new Vector2(t.pixelOffset.x / half, t.pixelOffset.y / half).ToString(),
            _ => "",
        }).ToArray();
    }

    [Fact]
    public void J13_OneTrackPlaysForEachScreen()
    {
        Boot();
        string Playing() => Host.Show().Split('\n').Last();
        Assert.Equal("playing: Menu", Playing());
        Do(StartTap, "wait 0.1");
        Assert.Equal("playing: Level motor", Playing());
        Player.CheckTime = 0;
        Do("wait 0.04");
        Assert.Equal("playing: Menu", Playing());
        Do(GameOverTap);
        Assert.Equal("playing: Menu", Playing());
        Do(GameOverTap, SettingsTap, MusicTap, "wait 0.02");
        // With music off nothing is listed. The motor in the next round still plays, as the last
        // check expects.
        Assert.Equal("playing:", Playing());
        Do(BackTap, StartTap, "wait 0.1");
        Assert.Equal("playing: motor", Playing());
    }

    [Fact]
    public void J14_TouchesPressOnlyStrictlyInsideAndWinOverTheMouse()
    {
        Boot(platform: RuntimePlatform.Android);
        // Each point lies on one edge of the 390..590 by 510..660 Start rect. Neither a touch nor
        // a tap there may start a round.
        foreach (string border in new[] { "390 585", "590 585", "490 510", "490 660" })
            Do("touch " + border, "tap " + border);
        // A touch set directly shares its frame with the Start tap. Touches win over the mouse, so
        // the round must not start.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(10, 10) } };
        Do(StartTap);
        Assert.Equal(Main.MainStates.MENU, Main.Instance.mainstate);

        Do("touch 490 585");
        Assert.Equal(Main.MainStates.GAME, Main.Instance.mainstate);

        // Return is added without running a frame, so GetAnyTouch sees it. After one frame
        // EndFrame has cleared it.
        Input.keysDown.Add(KeyCode.Return);
        Assert.True(InputManager.Instance.GetAnyTouch());
        Do("wait 0.02");
        Assert.False(InputManager.Instance.GetAnyTouch());
    }

    [Fact]
    public void J15_AFullScreenAdAtStartAndAtEachGameOver()
    {
        Boot();
        // One ad is shown at start, and the forced game over adds a second.
        Assert.Equal(1, Ads);
        Do(StartTap, "wait 0.1");
        Player.CheckTime = 0;
        Do("wait 0.02");
        Assert.Equal(2, Ads);
    }
}
