/*
 * Drives the game scene through a simulated engine: every test resets the engine, either directly
 * or through Load, then advances simulated time with Run and Step and checks singletons,
 * transforms, player prefs and console output. Load and Play are the shared setup and are called
 * in that order: Load builds the scene at a chosen resolution, and Play dismisses the menu and
 * waits until the stage accepts input. Shown expects exactly one Gem in the scene, and Output
 * captures what an action writes to the console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game keeps static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The scene on a fresh engine, with level 1 built at 0.1 s and its tower rising.
    static void Load(int width = 1080, int height = 1920)
    {
        Engine.Reset();
        // The resolution is set after the reset and before the scene loads, because start-up picks
        // the quality level and field of view from it, as StartSetsQualityAndViewByScreen checks.
        Screen.SetResolution(width, height, true);
        GameScene.Load();
        Engine.Run(0.2f);
    }

    // The menu tapped; the tower and the camera arrive and the stage takes input.
    static void Play()
    {
        Menu.instance.EnableObj(false);
        GameManager.instance.StartGameFromMenu();
        // The 1.5 s wait is needed because input stays off right after StartGameFromMenu and only
        // turns on once the tower and camera moves have had this long.
        Engine.Run(1.5f);
    }

    /// <summary>
    /// Single throws if there are zero Gems or several, so a leftover gem from an earlier stage
    /// fails the test instead of being picked silently.
    /// </summary>
    static Gem Shown() => Object.FindObjectsOfType<Gem>().Single();

    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The console is restored in finally, so an action that throws still propagates its
        // exception but does not leave later tests writing into this buffer.
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void StartBuildsLevelOneAfterTheShortDelay()
    {
        Engine.Reset();
        GameScene.Load();
        // After one frame the level is not built yet, so subLevelCount is still 0; only after the
        // 0.1 s run do the patterns exist.
        Engine.Step();
        Assert.Equal(0, LevelManager.instance.subLevelCount);
        Engine.Run(0.1f);
        LevelManager level = LevelManager.instance;
        Assert.Equal(new[] { "EasyPattern_0(Clone)", "EasyPattern_1(Clone)" }, level.SelectedPatterns.Select(p => p.name));
        Assert.Equal(level.HitValuesArray[0].ToString(), HUD_Manager.instance.hitCountText.text);
        Assert.Equal(2, BaseManager.instance.BaseArray.Count(b => b.gameObject.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock_Cannon_0"));
    }

    [Fact]
    public void StartSetsQualityAndViewByScreen()
    {
        Load(1080, 1920);
        // A 1080x1920 screen gives quality 2 with HDR and a field of view of 60, 720x1280 drops to
        // 1 without HDR, and the taller 1080x2340 widens the view to 65.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Camera.main.allowHDR);
        Assert.Equal(60, Camera.main.fieldOfView);
        Load(720, 1280);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(Camera.main.allowHDR);
        Load(1080, 2340);
        Assert.Equal(65, Camera.main.fieldOfView);

        // A stored level is applied as it is, with no speed check.
        Engine.Reset();
        // The pref is written before the scene loads, and the run goes past the five-second mark
        // to show the stored level is not overridden.
        PlayerPrefs.SetInt("QualityControl", 1);
        GameScene.Load();
        Engine.Run(5.5f);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(Camera.main.allowHDR);
    }

    [Fact]
    public void OneSlowFrameAtFiveSecondsDropsQuality()
    {
        Load();
        // Five seconds of normal frames keeps and stores 2, while 4.8 s followed by one 0.02 s
        // frame, which is longer than a 60 fps frame, crosses the mark slow and stores 1.
        Engine.Run(5);
        Assert.Equal(2, PlayerPrefs.GetInt("QualityControl"));
        Load();
        Engine.Run(4.8f);
        Engine.Step(0.02f);
        Assert.Equal(1, PlayerPrefs.GetInt("QualityControl"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void LevelsAreBuiltByTheirNumber()
    {
        Load();
        LevelManager level = LevelManager.instance;
        PlayerPrefs.SetInt("CurrentLevel", 25);
        // Building level 25 twice yields the same pattern names and hit counts, so the choice
        // follows the level number rather than varying between calls.
        level.CreateNewLevel();
        string first = string.Join(",", level.SelectedPatterns.Select(p => p.name + p.HitCounter));
        level.CreateNewLevel();
        Assert.Equal(first, string.Join(",", level.SelectedPatterns.Select(p => p.name + p.HitCounter)));

        // Counts sets each level in the range, asks for its sub-level count, and returns the
        // distinct counts in sorted order, e.g. levels 11 to 30 give both 2 and 3.
        int[] Counts(int from, int to) => Enumerable.Range(from, to - from + 1).Select(n =>
        {
            PlayerPrefs.SetInt("CurrentLevel", n);
            level.CreateSubLevelCount();
            return level.subLevelCount;
        }).Distinct().OrderBy(c => c).ToArray();
        Assert.Equal(new[] { 2 }, Counts(1, 10));
        Assert.Equal(new[] { 2, 3 }, Counts(11, 30));
        Assert.Equal(new[] { 2, 3, 4 }, Counts(31, 90));
        // With this flag set, the count is fixed for each band of levels instead of spread: 2 up
        // to 5, 3 up to 20, 4 up to 40, and 5 at 41.
        GameManager.instance.isV15_Progression = true;
        Assert.Equal(new[] { 2 }, Counts(1, 5));
        Assert.Equal(new[] { 3 }, Counts(6, 20));
        Assert.Equal(new[] { 4 }, Counts(21, 40));
        Assert.Equal(new[] { 5 }, Counts(41, 41));

        // CurrentLevel is still 41 from the last Counts call, so five sub-levels are built, each
        // rewarding 1 except the last, which rewards 20.
        level.CreateNewLevel();
        Assert.Equal(new[] { 1, 1, 1, 1, 20 }, level.RewardHitValuesArray);
        PlayerPrefs.SetInt("CurrentLevel", 1);
        level.CreateNewLevel();
        // Level 1 has two stages: the first check returns false and moves to pattern 1, and the
        // second returns true.
        Assert.False(level.CheckLevelClear());
        Assert.True(level.CheckLevelClear());
        Assert.Equal(1, level.currentPatternNo);
    }

    [Fact]
    public void InputWaitsForTheMenuTowerAndCamera()
    {
        Load();
        Menu.instance.EnableObj(false);
        GameManager.instance.StartGameFromMenu();
        Assert.False(BallsManager.instance.isInputEnabled);
        Engine.Run(1.5f);
        Assert.True(BallsManager.instance.isInputEnabled);

        Load();
        Engine.Run(1.5f);
        // Waiting alone does not enable input, and starting from the menu after the wait enables
        // it at once, so both the menu start and the elapsed time are required.
        Assert.False(BallsManager.instance.isInputEnabled);
        Menu.instance.EnableObj(false);
        GameManager.instance.StartGameFromMenu();
        Assert.True(BallsManager.instance.isInputEnabled);
    }

    [Fact]
    public void GemHitPaysOneAndTheSecondStageStarts()
    {
        Load();
        Play();
        Shown().Hit();
        // A gem hit pays one gem to the HUD and turns input off until the next stage is ready.
        Assert.Equal("1", HUD_Manager.instance.gemText.text);
        Assert.False(BallsManager.instance.isInputEnabled);
        GameManager.instance.SubLevelClear();
        // Three seconds after SubLevelClear the tank and the shown object have moved to the second
        // base's positions, within three decimal places.
        Engine.Run(3);
        Assert.Equal(1, LevelManager.instance.currentPatternNo);
        Assert.False(LevelClearScreen.instance.gameObject.activeSelf);
        Assert.Equal(BaseManager.instance.BaseArray[1].TankPos.position.z, TankAnimation.instance.transform.position.z, 3);
        Assert.Equal(BaseManager.instance.BaseArray[1].StackPos.position.z, Shown().transform.position.z, 3);
        // The object on the second stage is not a gem, and ChestOpensAndTheLevelIsCleared treats
        // it as the chest.
        Assert.False(Shown().isGem);
        Assert.True(BallsManager.instance.isInputEnabled);
    }

    [Fact]
    public void ChestOpensAndTheLevelIsCleared()
    {
        Load();
        Play();
        Shown().Hit();
        Engine.Run(3);
        Gem chest = Shown();
        for (int i = 0; i < 19; i++)
            chest.Hit();
        Engine.Run(0.5f);
        Assert.Equal(0, chest.transform.localEulerAngles.y);
        chest.Hit();
        Engine.Run(0.75f);
        Assert.NotEqual(0, chest.transform.localEulerAngles.y);
        Engine.Run(1.5f);
        // By 2.25 s after the last hit the door has swung to 240 degrees and the chest collider is
        // off, so it takes no more hits.
        Assert.Equal(240, chest.DoorSkeleton.transform.localEulerAngles.z, 2);
        // One gem came from the first stage, so the chest itself must have paid between 5 and 9.
        Assert.InRange(PlayerPrefs.GetInt("Gem") - 1, 5, 9);
        Assert.False(chest.GetComponent<BoxCollider>().enabled);
        Engine.Run(2.5f);
        Assert.Equal("LEVEL 1 CLEARED!", LevelClearScreen.instance.LevelClearText.text);
        Assert.Equal("BEST : 0", LevelClearScreen.instance.BestScoreText.text);
        // The clear screen shows level 1, while the stored level has already moved on to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Contains("Leaderboard_Level 1", Output(Leaderboard.instance.ShowLeaderboard));
    }

    [Fact]
    public void BestScoreKeepsTheHighest()
    {
        Load();
        LevelClearScreen screen = LevelClearScreen.instance;
        GameManager.instance.score = 50;
        screen.EnableObj(true);
        GameManager.instance.score = 20;
        screen.EnableObj(true);
        // The screen shows the latest score, 20, but the best stays at the higher 50.
        Assert.Equal("20", screen.scoreText.text);
        Assert.Equal("BEST : 50", screen.BestScoreText.text);
        PlayerPrefs.SetString("BestScore", "high");
        // The stored best is read as a number, so text that is not a number makes showing the
        // screen throw FormatException.
        Assert.Throws<FormatException>(() => screen.EnableObj(true));
    }

    [Fact]
    public void NextLevelAndMainMenuBuildTheNextLevel()
    {
        // Both buttons are checked with the same steps, each on a freshly loaded scene.
        foreach (Action button in new Action[] { () => LevelClearScreen.instance.NextLevelBtn(), () => LevelClearScreen.instance.MainMenuBtn() }) {
            Load();
            Play();
            Gem gem = Shown();
            PresetPattern pattern = LevelManager.instance.SelectedPatterns[0];
            PlayerPrefs.SetInt("CurrentLevel", 2);
            LevelClearScreen.instance.EnableObj(true);
            Assert.Contains("Interstitial Displayed", Output(button));
            Engine.Step();
            // One frame after the button, the old gem and pattern compare equal to null, since
            // Unity objects destroyed this way do.
            Assert.True(gem == null && pattern == null);
            Assert.False(StackManager.instance.isStackOut);
            Assert.True(LevelManager.instance.SelectedPatterns[0].gameObject.activeSelf);
            Assert.False(LevelClearScreen.instance.gameObject.activeSelf);
            Assert.True(Menu.instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Load();
        // The store link is built from the application identifier.
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, Output(LevelClearScreen.instance.RateBtnClick));
    }

    [Fact]
    public void FailShowsContinueAndContinueResumes()
    {
        Load();
        Play();
        RingElement ring = LevelManager.instance.SelectedPatterns[0].RingList[0];
        GameManager.instance.LevelFail();
        // The continue screen shows up after a fail somewhere between 1.9 and 2.1 s.
        Engine.Run(1.9f);
        Assert.False(CountinueScreen.instance.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(CountinueScreen.instance.gameObject.activeSelf);

        CountinueScreen.instance.EnablePopup(false);
        GameManager.instance.LevelFail();
        // A stage clear right after a fail keeps the continue screen hidden, and the stage number
        // stays at 0.
        GameManager.instance.SubLevelClear();
        Engine.Run(2.5f);
        Assert.False(CountinueScreen.instance.gameObject.activeSelf);
        Assert.Equal(0, LevelManager.instance.currentPatternNo);

        float angle = ring.transform.localEulerAngles.y;
        // Continuing turns input back on at once and the rings start turning again, while a later
        // fail turns input off.
        GameManager.instance.ContinueGame();
        Assert.True(BallsManager.instance.isInputEnabled);
        Engine.Run(0.5f);
        Assert.NotEqual(angle, ring.transform.localEulerAngles.y);
        GameManager.instance.LevelFail();
        Assert.False(BallsManager.instance.isInputEnabled);
    }

    [Fact]
    public void StopRingsSinksAndDestroysThem()
    {
        Load();
        Play();
        var rings = LevelManager.instance.SelectedPatterns[0].RingList;
        float angle = rings[0].transform.localEulerAngles.y;
        Engine.Step();
        // Rings turn a little on every frame while the stage is in play.
        Assert.NotEqual(angle, rings[0].transform.localEulerAngles.y);
        angle = rings[0].transform.localEulerAngles.y;
        GameManager.instance.StopRings();
        // StopRings turns off the first base's static collider at once.
        Assert.False(BaseManager.instance.BaseArray[0].StaticCollider.gameObject.activeSelf);
        Engine.Run(0.25f);
        Assert.Equal(angle, rings[0].transform.localEulerAngles.y);
        // By 0.25 s the rings have stopped turning and sunk to a local height of 0.255, and by
        // 0.55 s they are destroyed.
        Assert.Equal(0.255f, rings[0].transform.localPosition.y, 3);
        Engine.Run(0.3f);
        Assert.True(rings.All(r => r == null));
    }

    [Fact]
    public void CameraTurnsOnceIn30Seconds()
    {
        Load();
        GameManager.instance.StartCameraRotation();
        Engine.Run(7.5f);
        // The parent turns 90 degrees in 7.5 s and reaches 270 at 22.5 s, which is 12 degrees per
        // second, one full turn in 30 s.
        Assert.Equal(90, GameManager.instance.CameraParent.localEulerAngles.y, 1);
        Engine.Run(15);
        Assert.Equal(270, GameManager.instance.CameraParent.localEulerAngles.y, 1);
    }

    [Fact]
    public void FpsReadsTheFrameRate()
    {
        Load();
        Engine.Run(1);
        // After one second at the engine's frame rate the counter reads 60.
        Assert.Equal("60", Object.FindObjectsOfType<FPSCounter>()[0].FPSText.text);
    }

    [Fact]
    public void RingEffects()
    {
        Load();
        RingElement ring = LevelManager.instance.SelectedPatterns[1].RingList[0];
        ring.RingScaleAnimation();
        // The scale animation starts at 0.05 and reaches 0.64 after 0.1 s.
        Assert.Equal(0.05f, ring.transform.localScale.x);
        Engine.Run(0.1f);
        Assert.Equal(0.64f, ring.transform.localScale.x, 3);

        ring.transform.localPosition = Vector3.zero;
        ring.GoUp();
        Engine.Run(1.4f);
        // GoUp waits: the ring is still at 0 after 1.4 s and at 0.51 after 2.1 s.
        Assert.Equal(0, ring.transform.localPosition.y);
        Engine.Run(0.7f);
        Assert.Equal(0.51f, ring.transform.localPosition.y, 3);

        MeshRenderer piece = ring.transform.GetChild(0).GetComponent<MeshRenderer>();
        ring.StartFever();
        // Fever switches each piece to the glass material, blinking hides the piece, and StopFever
        // shows it again with the normal material.
        Assert.Same(RingsManager.instance.ColliderGlassMat, piece.sharedMaterial);
        ring.Invoke("StartBlinking", 0);
        Engine.Run(0.05f);
        Assert.False(piece.enabled);
        ring.StopFever();
        Engine.Run(0.3f);
        Assert.True(piece.enabled);
        Assert.Same(RingsManager.instance.ColliderMat, piece.sharedMaterial);
    }

    [Fact]
    public void RotationEditorTakesNumbersOnly()
    {
        Load();
        RotateInputData data = Object.FindObjectsOfType<RotateInputData>()[0];
        data.ringInput.text = "3";
        data.SetRingNumber();
        Assert.Equal(3, data.ringNumber);
        data.ringInput.text = "";
        data.SetRingNumber();
        // Empty text leaves the previous ring number in place, and text that is not a number
        // leaves rotation type and duration at 0.
        Assert.Equal(3, data.ringNumber);
        data.rotationTypeInput.text = "abc";
        data.SetRotationType();
        data.SetDuration();
        Assert.Equal(0, data.rotationType);
        Assert.Equal(0, data.duration);
    }

    [Fact]
    public void AchievementsAreMirroredIntoThePrefs()
    {
        Load();
        Engine.Run(1);
        Leaderboard leaderboard = Leaderboard.instance;
        leaderboard.ReportAchievement(true, 250, 0);
        leaderboard.ReportAchievement(false, 0, 75);
        // A score of 250 sets the pref for OrbitJumper_200 while OrbitJumper_150 stays 0, and a
        // play count of 75 sets the pref for Played_50_Times.
        Assert.Equal(1, PlayerPrefs.GetInt("OrbitJumper_200"));
        Assert.Equal(0, PlayerPrefs.GetInt("OrbitJumper_150"));
        Assert.Equal(1, PlayerPrefs.GetInt("Played_50_Times"));
        Assert.Contains("OrbitJumper_200 100%", Output(leaderboard.ShowAchivement));
        leaderboard.ResetAchievements();
        // After the reset, achievements no longer appear in the printed list.
        Assert.DoesNotContain("OrbitJumper", Output(leaderboard.ShowAchivement));
    }
}
