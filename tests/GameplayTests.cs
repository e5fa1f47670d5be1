/*
 * Drives the game scene through simulated touches, timed waits and saved preferences, then checks
 * movement, oxygen and fuel, mission progress, win and loss, the HUD and audio. Each test seeds
 * PlayerPrefs through Save or the PlayerPrefsController setters before StartGame, because the
 * scene reads saved progress when it starts. The helpers turn stick deflections into screen
 * presses around a joystick centre, and place the player before holding USE. Log lines captured in
 * Output, such as "[audio] ..." entries, are counted by splitting, so a split length of 2 means
 * exactly one occurrence.
 */
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Looks the player up by name on every access, so it always refers to the object in the
    /// currently loaded scene.
    /// </summary>
    static Transform Player
    {
        get { return GameObject.Find("Player").transform; }
    }

    // A finger on a joystick (move at x 270, look at x 810), pushed by the given axis values.
    static void Stick(float centre, float x, float y, float seconds)
    {
        // A full deflection of 1 lands 192 pixels from the centre, with the vertical centre at
        // 300; for example, x 0.5 on the look stick presses at 906, 300.
        Input.Press(new Vector2(centre + 192 * x, 300 + 192 * y));
        Wait(seconds);
        Input.Release();
        // The extra frame after release lets the game see the finger lift before the caller
        // asserts.
        Engine.Frame();
    }

    static void Save(int mission, int score = 0)
    {
        // The game reads the saved mission and score only at StartGame, so this must be called
        // first.
        PlayerPrefsController.SavePositionMission(PlayerPrefsController.KeyPrefsMissions, mission);
        PlayerPrefsController.SaveScore(PlayerPrefsController.KeyPrefsScore, score);
    }

    // Floats in front of Target<k> (10 units ahead) and holds USE.
    static void Use(int k)
    {
        Player.position = new Vector3(30 * k, 0, 0);
        // 2.1 seconds is just past the two-second hold that completes a repair.
        HoldUse(2.1f);
    }

    static string Label(string name)
    {
        return Get<UILabel>(name).text;
    }

    static NGameMenu.NGameMenuState State
    {
        get { return NGameMenu.Instance.State; }
    }

    [Fact]
    public void MoveStickThrustsCapsSpeedAndDrainsOxygen()
    {
        StartGame();
        // A press at y 492 is 300 + 192, a full forward push on the move stick at x 270, held for
        // three seconds.
        Input.Press(new Vector2(270, 492));
        Wait(3);
        // Speed must reach at least 9.9 but never pass PlayerController.MaxSpeed, allowing a small
        // float tolerance.
        Assert.InRange(Player.GetComponent<Rigidbody>().velocity.magnitude, 9.9f, PlayerController.MaxSpeed + 1e-3f);
        Assert.True(Player.position.z > 10 && Mathf.Abs(Player.position.x) < 0.01f);
        // A full push drains 0.3 oxygen per second, so three seconds take 34 down to 33.1 while
        // fuel stays at 34.
        Assert.Equal(34 - 0.9f, PlayerController.StaminaPlayer, 0.05f);
        Assert.Equal(34, PlayerController.FuellPlayer);
    }

    [Theory]
    [InlineData(0, 0f, 0.5f, false)]
    [InlineData(8, 1f, 0f, true)]
    public void StickDrainsOxygenIndoorsFuelOutdoorsByDeflection(int mission, float x, float y, bool fuel)
    {
        // Mission 0 shows the oxygen widget and mission 8 shows fuel instead, so each case checks
        // which resource the stick drains.
        Save(mission);
        StartGame();
        Stick(270, x, y, 1);
        Assert.Equal(fuel, Active("WidgetFuell"));
        Assert.Equal(!fuel, Active("WidgetStamina"));
        // A level drag drains by its sideways deflection
        float drained = 34 - 0.3f * (x + y);
        // The mission 0 case drains 0.3 × 0.5 = 0.15, leaving 33.85 oxygen; the mission 8 case
        // drains 0.3 × 1, leaving 33.7 fuel, and the other resource stays at 34.
        Assert.Equal(fuel ? 34 : drained, PlayerController.StaminaPlayer, 0.02f);
        Assert.Equal(fuel ? drained : 34, PlayerController.FuellPlayer, 0.02f);
        // The slider fill is the remaining amount over 100, so 33.85 shows as 0.3385.
        Assert.Equal(drained / 100, Get<UISprite>(fuel ? "SliderFuell" : "SliderStamina").fillAmount, 0.001f);
    }

    [Fact]
    public void LookStickTurnsPlayerAndThrustFollowsCamera()
    {
        StartGame();
        // Full right on the look stick for 1.5 seconds, then a second of settling, must leave the
        // player facing +x.
        Stick(810, 1, 0, 1.5f);
        Wait(1);
        Assert.Equal(1, Player.forward.x, 0.01f);
        // Forward thrust afterwards has to move the player along x rather than the starting z,
        // showing that thrust follows the view.
        Stick(270, 0, 1, 1);
        Assert.True(Player.position.x > 1 && Mathf.Abs(Player.position.z) < 0.05f);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(-1)]
    public void LookPitchStopsAtStraightUpOrDown(float y)
    {
        StartGame();
        // Holding the look stick for 2.5 seconds would go past a right angle, so pitch must clamp
        // with forward.y at exactly ±1.
        Stick(810, 0, y, 2.5f);
        Wait(1);
        Assert.Equal(y, Player.forward.y, 0.001f);
    }

    [Fact]
    public void HoldingUseTwoSecondsCompletesMissionAndSaves()
    {
        StartGame();
        // Half a unit ahead of the origin puts the first repair target in range and in view.
        Player.position = new Vector3(0, 0, 0.5f);
        HoldUse(2.1f);
        Assert.Equal(1, Missions.NumberMission);
        Assert.Equal("15", Label("LblScore"));
        Assert.Contains("[audio] PanelControllAccess", Output);
        // Completing the mission saves at once: mission 1 and score 15, plus the timer still at
        // 555 because no stick input has started the clock, difficulty 1, oxygen and fuel at 34,
        // and the player's z.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsMissions));
        Assert.Equal(15, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsScore));
        Assert.Equal(555, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsTimer));
        Assert.Equal(1, PlayerPrefs.GetFloat(PlayerPrefsController.KeyPrefsDifficulty));
        Assert.Equal(34, PlayerPrefs.GetFloat(PlayerPrefsController.KeyPrefsStamina));
        Assert.Equal(34, PlayerPrefs.GetFloat(PlayerPrefsController.KeyPrefsFuell));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat(PlayerPrefsController.KeyPrefsPosPlayerZ));
        // The score pulses after it changes
        Wait(0.5f);
        Assert.True(Get<TweenScale>("SprtScore").enabled);
    }

    [Fact]
    public void UseHeldUnderTwoSecondsDoesNothingAndReleaseResets()
    {
        StartGame();
        HoldUse(1.5f);
        // A fill of 0 after the first release shows that partial progress is thrown away.
        Assert.Equal(0, Get<UISprite>("SliderRepair").fillAmount);
        // The two holds add up to three seconds, but neither reaches two on its own, so no mission
        // completes and no score key is written.
        HoldUse(1.5f);
        Assert.Equal(0, Missions.NumberMission);
        Assert.False(PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsScore));
    }

    [Theory]
    [InlineData(0, -20)]
    [InlineData(90, 0.5f)]
    public void RepairStopsWhenTargetLeftOutOfRangeOrSight(float yaw, float z)
    {
        StartGame();
        Player.position = new Vector3(0, 0, 0.5f);
        PlayerController player = Player.GetComponent<PlayerController>();
        // ClickMobilePress and ClickMobileRelease stand for pressing and releasing USE; calling
        // them directly lets the test move the player in the middle of a hold.
        player.ClickMobilePress();
        Wait(1);
        // After one second of repairing, the player either moves 20 units behind the origin or
        // turns 90 degrees away. The remaining 1.5 seconds would pass the two-second mark if the
        // repair kept counting.
        Player.position = new Vector3(0, 0, z);
        Player.rotation = Quaternion.Euler(0, yaw, 0);
        Wait(1.5f);
        player.ClickMobileRelease();
        Engine.Frame();
        Assert.Equal(0, Missions.NumberMission);
    }

    [Fact]
    public void SubtasksScoreFiveEachAndFinishTheMission()
    {
        // Mission 2 has two subtasks, and each used target adds 5, so the score goes from 30 to
        // 35.
        Save(2, 30);
        StartGame();
        Use(2);
        Assert.Equal("1/2", Label("ComplSubtasks"));
        Assert.Equal("35", Label("LblScore"));
        // A used target hides and its cable part appears, and the subtask count is saved at once.
        Assert.False(Active("Target2"));
        Assert.True(Active("CabelPart0"));
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsCountSubtasks));
        Use(3);
        Assert.Equal(3, Missions.NumberMission);
        // The last subtask adds its 5 plus the mission's 15, so 35 becomes 55.
        Assert.Equal("55", Label("LblScore"));
        // Mission 3 starts with a fresh counter of one subtask.
        Assert.Equal("0/1", Label("ComplSubtasks"));
        Assert.True(Active("CabelPart1"));
    }

    [Theory]
    [InlineData(4, 5, "NormalCabel", true)]
    [InlineData(9, 10, "StationIN", false)]
    public void UsedTargetChangesTheStation(int mission, int target, string name, bool active)
    {
        Save(mission);
        StartGame();
        // The station object starts in the opposite state, which proves that the change after Use
        // comes from the target.
        Assert.Equal(!active, Active(name));
        Use(target);
        Assert.Equal(mission + 1, Missions.NumberMission);
        Assert.Equal(active, Active(name));
    }

    [Theory]
    [InlineData(6, 7, "DoorIN")]
    [InlineData(7, -1, "DoorIN")]
    [InlineData(8, -1, "DoorOUT")]
    public void DoorSwingsOpenOnUseOrSavedMission(int mission, int target, string door)
    {
        Save(mission);
        StartGame();
        // A negative target means the saved mission alone must open the door, with no Use at all.
        if (target >= 0)
        {
            Wait(2);
            // Before Use the door still faces +z, so the later alignment comes from the swing.
            Assert.Equal(1, GameObject.Find(door).transform.forward.z, 0.001f);
            Use(target);
        }
        Wait(4);
        // Four seconds later the door must nearly face the same way as its _MoveTo marker, with a
        // dot product above 0.95.
        Assert.True(Vector3.Dot(GameObject.Find(door).transform.forward, GameObject.Find(door + "_MoveTo").transform.forward) > 0.95f);
    }

    [Fact]
    public void ClockStartsWithFirstStickInputAndTimeoutLoses()
    {
        // A two-second timer at difficulty 1 makes the timeout quick to reach.
        PlayerPrefsController.SaveTimerMission(PlayerPrefsController.KeyPrefsTimer, 2);
        PlayerPrefsController.SaveDifficultyMission(PlayerPrefsController.KeyPrefsDifficulty, 1);
        StartGame();
        Wait(3);
        // Three seconds without input leave the timer at 2, since only stick input starts the
        // clock, while the timer sprite's colour tween is already running.
        Assert.Equal("2", Label("LblTimer"));
        Assert.True(Get<TweenColor>("SprtTimer").enabled);
        Stick(270, 0, 0.1f, 1);
        Assert.Equal(NGameMenu.NGameMenuState.Game, State);
        // One second of stick input plus 1.1 more passes the two seconds, which switches to Loss
        // with its panel, sound and analytics event.
        Wait(1.1f);
        Assert.Equal(NGameMenu.NGameMenuState.Loss, State);
        Assert.True(Active("LossPanel"));
        Assert.Contains("[audio] Lose", Output);
        Assert.Contains("[analytics] Level_lose", Output);
    }

    [Theory]
    [InlineData(0.004f, 0, true)]
    [InlineData(34, 649, false)]
    [InlineData(34, 650, true)]
    public void OxygenAtZeroOrDriftingFromLocaLoses(float oxygen, float z, bool lost)
    {
        StartGame();
        PlayerController.StaminaPlayer = oxygen;
        Player.position = new Vector3(0, 0, z);
        // A 0.1-second full push drains 0.03 oxygen, which empties the 0.004 case. With full
        // oxygen, the player loses at z 650 but not at 649, so the distance limit lies between
        // them.
        Stick(270, 0, 1, 0.1f);
        Assert.Equal(lost ? NGameMenu.NGameMenuState.Loss : NGameMenu.NGameMenuState.Game, State);
        // A split length of 2 means the loss sound and analytics event each fired exactly once; a
        // length of 1 means neither fired.
        Assert.Equal(lost ? 2 : 1, Output.Split("[audio] Lose").Length);
        Assert.Equal(lost ? 2 : 1, Output.Split("[analytics] Level_lose").Length);
    }

    [Fact]
    public void ShuttleDoorWinsFourAndHalfSecondsLater()
    {
        Save(10);
        StartGame();
        // Using every target from 11 to 17 finishes mission 10.
        for (int k = 11; k <= 17; k++)
        {
            Use(k);
        }
        Stick(270, 0, 0.1f, 0.1f);
        Wait(5);
        // Five seconds after that there is still no win, so winning needs target 18.
        Assert.Equal(11, Missions.NumberMission);
        Assert.Equal(NGameMenu.NGameMenuState.Game, State);
        Use(18);
        Stick(270, 0, 0.1f, 0.1f);
        // The win must arrive between 4.2 and 4.6 seconds after target 18, which fits a 4.5-second
        // delay.
        Wait(4.2f);
        Assert.Equal(NGameMenu.NGameMenuState.Game, State);
        Wait(0.4f);
        Assert.Equal(NGameMenu.NGameMenuState.Win, State);
        Assert.True(Active("WinPanel"));
        Wait(5);
        // Five more seconds still show a single win sound, so it does not repeat.
        Assert.Equal(2, Output.Split("[audio] Won").Length);
    }

    [Fact]
    public void SavedProgressResumesWhereLeft()
    {
        // Saves mission 5 with score 40, a position and a 300 timer, all of which StartGame must
        // restore.
        Save(5, 40);
        PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerX, 150);
        PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerZ, 3);
        PlayerPrefsController.SaveTimerMission(PlayerPrefsController.KeyPrefsTimer, 300);
        PlayerPrefsController.SaveDifficultyMission(PlayerPrefsController.KeyPrefsDifficulty, 0.5f);
        StartGame();
        Assert.Equal(5, Missions.NumberMission);
        Assert.Equal(new Vector3(150, 0, 3), Player.position);
        // Targets 2 and 3 belong to mission 2, so a later save must load them as already used.
        Assert.False(Active("Target2") || Active("Target3"));
        Assert.True(Active("NormalCabel"));
        Assert.Equal("40", Label("LblScore"));
        Assert.Equal("300", Label("LblTimer"));
    }

    [Theory]
    [InlineData(3, "CabelPart1", true)]
    [InlineData(10, "StationIN", false)]
    [InlineData(11, "Target17", false)]
    public void SavedMissionRestoresStation(int mission, string name, bool active)
    {
        // Each case checks that an object changed by an earlier mission's target is restored from
        // the saved mission alone.
        Save(mission);
        StartGame();
        Assert.Equal(active, Active(name));
    }

    [Fact]
    public void HudShowsTimerOxygenScoreSubtasksUseAndTutorial()
    {
        StartGame();
        Assert.Equal("555", Label("LblTimer"));
        Assert.False(Get<TweenColor>("SprtTimer").enabled);
        // Oxygen starts at 34, shown as a fill of 0.34.
        Assert.Equal(0.34f, Get<UISprite>("SliderStamina").fillAmount, 0.001f);
        Assert.True(Active("WidgetStamina") && !Active("WidgetFuell"));
        Assert.Equal("0", Label("LblScore"));
        Assert.Equal("0/1", Label("ComplSubtasks"));
        Assert.True(Active("WidgetSlider") && Active("SprtUSE_iOS"));
        Assert.False(Active("SprtUSE_MAC") || Active("WidgetControl"));
        Assert.True(Active("WidgetMission") && Active("Mission0") && Active("Goal0"));
        // The first stick input hides the mission tutorial.
        Stick(270, 0, 0.1f, 0.1f);
        Assert.False(Active("WidgetMission") || Active("Mission0"));
        // Twenty units behind the origin no target is in range, so the USE slider and prompt hide
        // after a frame.
        Player.position = new Vector3(0, 0, -20);
        Engine.Frame();
        Assert.False(Active("WidgetSlider") || Active("SprtUSE_iOS"));
    }

    [Theory]
    [InlineData(15, true)]
    [InlineData(16, false)]
    public void OxygenIconFlashesAtFifteenOrLess(float oxygen, bool flash)
    {
        StartGame();
        PlayerController.StaminaPlayer = oxygen;
        // One frame lets the HUD read the new value; the flash threshold lies between 15 and 16,
        // with 15 included.
        Engine.Frame();
        Assert.Equal(flash, Get<TweenColor>("SprtStamina").enabled);
    }

    [Fact]
    public void HelpButtonTogglesMissionHelp()
    {
        StartGame();
        TouchOnObjects help = Get<TouchOnObjects>("HelpButton");
        // Each call toggles the mission help, which starts visible, so the second call shows it
        // again.
        help.RunHelpCurrMission();
        Engine.Frame();
        Assert.False(Active("WidgetMission"));
        help.RunHelpCurrMission();
        Engine.Frame();
        Assert.True(Active("WidgetMission"));
    }

    [Fact]
    public void FoodNearbyHighlightsAndLeavingClearsIt()
    {
        StartGame();
        GameObject food = GameObject.Find("Food0");
        // At x -13 the player is near Food0, which starts a colour tween within half a second.
        Player.position = new Vector3(-13, 0, 0);
        Wait(0.5f);
        Assert.True(food.GetComponent<TweenColor>().enabled);
        Player.position = Vector3.zero;
        Engine.Frame();
        // Back at the origin, the found-food list empties and the tint resets to white instead of
        // stopping mid-tween.
        Assert.Empty(PlayerController.ListFindFoods);
        Assert.False(food.GetComponent<TweenColor>().enabled);
        Assert.Equal(Color.white, food.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void PauseFreezesClockAndAmbientUntilResumed()
    {
        StartGame();
        AudioSource ambient = Get<AudioSource>("Ambient");
        // The stick press starts the clock, so TimeMission is running when the pause freezes it.
        Stick(270, 0, 0.1f, 0.1f);
        NGameMenu.Instance.OnPauseButton_Click();
        float time = Missions.TimeMission;
        // Counts the ambient log entries so the test can show that resuming plays the clip exactly
        // once more.
        int plays = Output.Split("(Ambient)").Length;
        Engine.Frame();
        Assert.False(ambient.isPlaying);
        Wait(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("PausePanel"));
        // With timeScale at 0 the mission time does not move; after resuming it counts down below
        // the paused value.
        Assert.Equal(time, Missions.TimeMission);
        NGameMenu.Instance.OnPlayBackButton_Click();
        Wait(0.5f);
        Assert.True(Missions.TimeMission < time);
        Assert.True(ambient.isPlaying);
        Assert.Equal(plays + 1, Output.Split("(Ambient)").Length);
        // A pause between two loop clips resumes the loop
        Wait(6);
        // Six seconds later the clip has ended and the next loop has not begun, so the pause and
        // resume must restart it.
        Assert.False(ambient.isPlaying);
        NGameMenu.Instance.OnPauseButton_Click();
        Engine.Frame();
        NGameMenu.Instance.OnPlayBackButton_Click();
        Wait(0.5f);
        Assert.True(ambient.isPlaying);
    }

    [Fact]
    public void OutdoorBreathStopsWhenSoundIsTurnedOff()
    {
        Save(8);
        StartGame();
        AudioSource breath = Get<AudioSource>("PlayerSound");
        Assert.True(breath.enabled);
        UserSettings.SoundEnabled = false;
        Engine.Frame();
        // Turning sound off disables the outdoor breathing source on the next frame.
        Assert.False(breath.enabled);
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 1)]
    public void AmbientRepeatsEveryLoopIntervalOnlyWithSound(bool sound, int plays)
    {
        StartGame();
        UserSettings.SoundEnabled = sound;
        // The setting reaches the Ambient source at once, without waiting a frame.
        Assert.Equal(sound, Get<AudioSource>("Ambient").enabled);
        Wait(10.5f);
        // Over 10.5 seconds, sound on logs two ambient plays and sound off only one.
        Assert.Equal(plays + 1, Output.Split("(Ambient)").Length);
    }

    [Fact]
    public void CustomSourceStartsAfterDelayAndFollowsVolume()
    {
        // The played volume is the source volume times UserSettings.SoundVolume, so 0.8 × 0.5 logs
        // 0.4; changing the setting to 0.25 updates the live source to 0.2.
        UserSettings.SoundVolume = 0.5f;
        AudioSource source = new GameObject("Beacon").AddComponent<AudioSource>();
        source.clip = new AudioClip("Ping", 1);
        source.volume = 0.8f;
        CustomAudioSource custom = source.gameObject.AddComponent<CustomAudioSource>();
        custom.AutoPlay = true;
        custom.DelayedStart = 1;
        // With a one-second delay nothing has played at 0.9 seconds, and the clip has played by
        // 1.1.
        Wait(0.9f);
        Assert.False(source.enabled);
        Assert.DoesNotContain("[audio] Ping", Output);
        Wait(0.2f);
        Assert.Contains("[audio] Ping (Beacon) volume 0.4", Output);
        UserSettings.SoundVolume = 0.25f;
        Assert.Equal(0.2f, source.volume, 0.0001f);
        // Stopped before its delay ends, a Play stays silent
        string played = Output;
        custom.Play();
        custom.Stop();
        Wait(1.1f);
        Assert.Equal(played, Output);
    }

    [Fact]
    public void MusicFadesInThenFaderRemovesItself()
    {
        StartGame();
        AudioSource music = Get<AudioSource>("Music");
        float start = music.volume;
        Wait(0.75f);
        // Volume rises by about 0.5 in 0.75 seconds. By 1.65 seconds it reaches 1, and the
        // AudioFader component has been removed.
        Assert.Equal(start + 0.5f, music.volume, 0.015f);
        Wait(0.9f);
        Assert.Equal(1, music.volume);
        Assert.Null(music.GetComponent<AudioFader>());
    }

    [Theory]
    [InlineData(true, "[audio] Ding (SoundPlayer) volume 0.4")]
    [InlineData(false, null)]
    public void SoundPlayerScalesOneShotBySoundVolume(bool sound, string line)
    {
        SoundPlayer player = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
        UserSettings.SoundEnabled = sound;
        UserSettings.SoundVolume = 0.5f;
        // 0.8 × 0.5 gives the logged 0.4; with sound off nothing is logged at all.
        player.Play(new AudioClip("Ding", 1), 0.8f);
        Assert.Equal(line != null, Output.Contains("[audio] Ding"));
        Assert.True(line == null || Output.Contains(line));
    }
}
