/*
 * Boots the game and drives the level flow. At start it picks a render quality level from the
 * screen height and the saved "QualityControl" preference, overwrites most feature flags, and
 * schedules the first level. After that, the other managers' singletons are called in a fixed
 * order to build a level and each of its sub-levels. The private canAcceptCall flag is set when a
 * sub-level starts or the game continues and cleared by the first SubLevelClear or LevelFail, so
 * only one of those outcomes runs per attempt. "CurrentLevel" in PlayerPrefs names the level for
 * analytics, tower skins and the leaderboard, and is increased only when the clear screen appears.
 */
using UnityEngine;
using DG.Tweening;
using LPWAsset;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [Header("Scriptable Class")]
    bool canAcceptCall;

    public int multiplier;
    public long score;
    public Transform CameraParent;

    public LowPolyWaterScript LowPolyWater;

    [Header("Features")]
    public bool isV15_Progression;
    public bool isV15_NearMiss;
    public bool isV15_3DShapes;
    public bool isV15_NoBarrier_Boss;
    public bool isV15_FireRate;
    public bool isV15_RedoTapStart;
    public bool isV15_RedBarrier;
    public bool isV15_ExplodeCannon;
    public bool isV16_FeverMode;
    public bool isV16_CannonSkins;
    public bool isV17_TNT;
    public bool isV17_IAPLives;
    public bool isV17_Splash;
    public bool isV17_IAPLives_Remote;
    public bool isV17_FruitShapes;
    public bool isV17_OtherShapes;
    public bool isV17_SharpShapes;
    public bool isV17_AnimalSkins;
    public bool isV17_FSAds;
    public bool isV17_Splash_StayLonger;
    public bool isV17_FeverMode_AutoExtended;
    public bool isV17_FeverMode_Auto;
    public bool isV17_FeverMode_Trigger;
    public bool isV18_SingleFireTrigger_Tap_Btn;
    public bool isV18_SingleFireTrigger_Instant;
    public bool isV18_SingleFireTrigger_Tap;
    public bool isV18_SingleFireTrigger_Instant_Auto;
    public bool isV18_SnowFallEveryLevel;
    public bool isV18_PonyDefault;
    public bool isV18_WhaleDefault;
    public bool isV18_OctopusDefault;
    public bool isV18_PigDefault;
    public bool isV18_SeahorseDefault;
    public bool isV110_CharacterMove;
    public bool isV110_TowerDifferentDir;
    public bool isV110_RandomTowerSize;
    public bool isV110_NoFeverChest;
    public bool isV110_BiggerBalls;
    public bool isV110_MovementFaster;
    public bool isV110_FeverMode_GoldenBall;
    public bool isV110_FeverMode_GoldenBallFixedCount;
    public bool isV110_DiffTowerLength;
    public bool isV110_ShowPath;
    public bool isV110_CameraSmoothMovement;
    public bool isV110_PositionsOfButton;
    public bool isV110_NoBuyLivesCountinue;

    void Awake ()
    {
        // Only the first GameManager to wake becomes the shared instance; later ones are neither
        // assigned nor destroyed.
        if (instance == null)
            instance = this;
    }

    void Start ()
    {
        Application.targetFrameRate = 60;
        Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
        // The default 100 acts as a marker meaning no quality level has been saved yet, so this
        // branch runs only on the first launch.
        if (PlayerPrefs.GetInt("QualityControl", 100) == 100) //first time setting
        {
            // For example, a 1080-pixel-tall screen starts at level 1 with HDR and MSAA off, while
            // a 2400-pixel screen starts at level 2 and is measured again five seconds later.
            if (Screen.height < 1600)
            {
                QualitySettings.SetQualityLevel(1, true); //set as low first
                PlayerPrefs.SetInt("QualityControl", 1);
                SetQuality(PlayerPrefs.GetInt("QualityControl", 1));
            }
            else
            {
                QualitySettings.SetQualityLevel(2, true);
                PlayerPrefs.SetInt("QualityControl", 2);
                Invoke("CheckDevicePerformance", 5); //check after five seconds
                SetQuality(PlayerPrefs.GetInt("QualityControl", 1));
            }
        }
        else
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualityControl", 1), true);
            SetQuality(PlayerPrefs.GetInt("QualityControl", 1));
        }

        // These assignments override whatever was set in the Inspector for the listed flags. Flags
        // not assigned here, such as the isV110_ ones and isV16_FeverMode, keep their Inspector
        // values.
        isV15_FireRate = true;
        isV15_NearMiss = true;
        isV15_RedBarrier = true;
        isV15_ExplodeCannon = true;

        isV15_RedoTapStart = false;
        isV15_NoBarrier_Boss = false;
        isV15_Progression = false;
        isV15_3DShapes = false;

        isV17_IAPLives = true;
        isV17_OtherShapes = true;
        isV17_Splash_StayLonger = true;
        isV17_Splash = false;

        isV17_FeverMode_Auto = false;
        isV17_FeverMode_AutoExtended = false;

        isV17_AnimalSkins = true;
        isV17_FruitShapes = true;

        isV18_SingleFireTrigger_Instant = false;
        isV18_SingleFireTrigger_Tap = false;

        isV17_FeverMode_Trigger = true;
        isV17_SharpShapes = true;

        isV18_SingleFireTrigger_Tap_Btn = false;

        //V18 ads
        isV17_FSAds = false;

        isV18_SingleFireTrigger_Instant_Auto = false;

        //V110
        if (isV110_FeverMode_GoldenBall || isV110_FeverMode_GoldenBallFixedCount) {
            isV17_FeverMode_Trigger = false;
        }
        // The cast avoids integer division. For example, 2340 / 1080 ≈ 2.17, which is above 1.9,
        // so tall screens get the field of view set to 65.
        if ((float)Screen.height / Screen.width > 1.9f) {
            Camera.main.fieldOfView = 65;
        }

        if (isV17_AnimalSkins)
        {
            // Skin index 0 is always stored as unlocked and already selected, so the default skin
            // needs no purchase.
            PlayerPrefs.SetInt("Unlock_Cannon_" + 0, 1);
            PlayerPrefs.SetInt("SelectedOnce_" + 0, 1);
        }

        // The level is built 0.1 s later rather than inside Start, and StartNewLevel then calls
        // into many other managers' singletons.
        Invoke("InitiateGame", 0.1f);
    }

    bool SetABTests(string _testName) //specially for presage
    {
        // Returns true only when the player's cohort string exactly equals the given name.
        if (VoodooSauce.GetPlayerCohort() == _testName) {
            print(" Cohort enabled ====================  " + _testName);
            return true;
        }
        else {
            return false;
        }
    }

    void SetQuality(int _quality)
    {
        // HDR and MSAA are only ever switched off here and never switched back on, so a later
        // change to level 2 in the same session keeps them off.
        if (_quality != 2) {
            Camera.main.allowHDR = false;
            Camera.main.allowMSAA = false;
        }
    }

    void CheckDevicePerformance()
    {
        // This uses a single frame's duration. For example, a deltaTime of 0.02 s gives 50 fps,
        // which is below 55, so quality drops to level 1 and that level is saved.
        float fps = 1.0f / Time.deltaTime; // pretty accurate fps
        if (fps < 55) {
            print("Decreasing Quality " + fps);
            QualitySettings.SetQualityLevel(1, true);
            PlayerPrefs.SetInt("QualityControl", 1);
            SetQuality(PlayerPrefs.GetInt("QualityControl", 1));
        }
    }

    public void InitiateGame ()
    {
        StartNewLevel();
    }

    public void StartNewLevel ()
    {
        // The order of these calls matters. Theme and colours are set before the level is created,
        // and the bases are positioned before StartSubLevel, which reads BaseArray at the current
        // pattern index.
        if (isV110_CameraSmoothMovement) {
            CameraManager.instance.DisableSmoothFollow();
        }

        ThemeManager.instance.SetTheme();

        ColorManager.instance.SetColor();
        RockManager.instance.ResetRocks();
        LevelManager.instance.CreateNewLevel();
        HUD_Manager.instance.CreateDots();
        HUD_Manager.instance.UpdateScoreText();
        BaseManager.instance.SetAllBase();
        BallsManager.instance.ResetBar();
        AudioManager_Pitch.instance.SetClipCounter();

        if (isV15_ExplodeCannon) {
            TankAnimation.instance.EnableTank();
        }

        if (isV17_AnimalSkins) {
            CameraManager.instance.AssignZoomedPos();
            TankAnimation.instance.PoseCharacter();
        }


        if (isV17_FeverMode_AutoExtended) {
            BallsManager.instance.isFeverExtended = false;
        }

        StartSubLevel();

        if (isV18_SnowFallEveryLevel || ThemeManager.instance.isIceTheme) {
            Particles_Manager.instance.Play_SnowFallParticle();
        } else {
            Particles_Manager.instance.Stop_SnowParticle();
        }

        VoodooSauce.OnGameStarted();
        // The event name uses the stored level, for example "Level_3". That value is increased
        // only in EnableLevelClearScreeen.
        Custom_Gameanalytics.instance.SendProgressionEvent(Custom_Gameanalytics.ProgressionState.Start, "Level_" + PlayerPrefs.GetInt("CurrentLevel", 1));  //Start
    }

    public void StartSubLevel ()
    {
        // Both the stack's rest position and the rings are anchored to the current base, with the
        // rings 0.5 units lower.
        StackManager.instance.defaultPos = BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo].StackPos.position;

        RingsManager.instance.transform.position = BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo].StackPos.position + new Vector3(0, -0.5f, 0);

        // The tank is placed directly only for the first sub-level. Later sub-levels move it along
        // the path built in SubLevelClear.
        if (LevelManager.instance.currentPatternNo == 0) {
            TankAnimation.instance.AssignPosition(new Vector3[1] { BaseManager.instance.BaseArray[0].TankPos.position });
        }

        BallsManager.instance.transform.forward = TankAnimation.instance.transform.forward;
        // The balls sit one unit behind the tank along its facing direction, and their height is
        // then forced to -1.75.
        BallsManager.instance.transform.position = TankAnimation.instance.transform.position - TankAnimation.instance.transform.forward.normalized;

        Vector3 _ballPos = BallsManager.instance.transform.position;
        _ballPos.y = -1.75f;
        BallsManager.instance.transform.position = _ballPos;

        BaseManager.instance.SetStaticCollider();

        // This re-arms the one-shot guard used by SubLevelClear and LevelFail.
        canAcceptCall = true;
        RingsManager.instance.GenerateRings();
        BallsManager.instance.GenerateBalls();
        HUD_Manager.instance.SetHitCountValues();

        // Tower skins cycle with the level number. For example, level 7 with 3 towers gives (7 -
        // 1) % 3 = 0.
        StackManager.instance.stackSkinsCounter = (PlayerPrefs.GetInt("CurrentLevel", 1) - 1) % StackManager.instance.StackTowerArray.Length;
        StackManager.instance.AssignCurrentTower(StackManager.instance.stackSkinsCounter, LevelManager.instance.HitValuesArray[LevelManager.instance.currentPatternNo]);

        CustomHaptic.instance.Trigger_Medium();

        // The popup appears only on the last sub-level, where currentPatternNo equals
        // subLevelCount - 1.
        if (isV17_FSAds && LevelManager.instance.currentPatternNo == LevelManager.instance.subLevelCount - 1)
            Popup.instance.EnableObj(true, Popup.PopUpEnum.ReadyForBossLevel);

        if (isV17_Splash_StayLonger)
            Particles_Manager.instance.ClearSplashLongParticle();
    }

    public void StartInput ()
    {
        BallsManager.instance.StartInput();
    }

    public void ContinueGame () //To Continue
    {
        print("2141333333333333");
        // Continuing re-arms the guard and resumes the paused rings, so that a later sub-level
        // clear or fail is handled again.
        canAcceptCall = true;
        RingsManager.instance.UnpauseRingsRotation();
        BallsManager.instance.GenerateBalls_Continue();
        BallsManager.instance.StartInput();
        if (isV15_ExplodeCannon)
            TankAnimation.instance.EnableTank();


        VoodooSauce.TrackCustomEvent("CountinueBtnPress");
    }

    public void LevelClear ()
    {
        // The clear screen is delayed by one second, while the game-finished and progression
        // events go out immediately.
        Invoke("EnableLevelClearScreeen", 1f);
        VoodooSauce.OnGameFinished(true, instance.score);
        Custom_Gameanalytics.instance.SendProgressionEvent(Custom_Gameanalytics.ProgressionState.Complete, "Level_" + PlayerPrefs.GetInt("CurrentLevel", 1));
        if (isV17_AnimalSkins)
            Custom_Gameanalytics.instance.SendDesignEvent(TankAnimation.instance.CurrentTank.myName);
    }

    public void StopRings ()
    {
        RingsManager.instance.StopRingsRotation();
        RingsManager.instance.GoDown();
        // This turns off the current base's static collider, which StartSubLevel had set up.
        BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo].StaticCollider.gameObject.SetActive(false);
    }

    public void SubLevelClear ()
    {
        // Gem can reach this method both directly and through a delayed Invoke, and the guard
        // makes only the first call per sub-level take effect.
        if (!canAcceptCall)
            return;
        canAcceptCall = false;
        BallsManager.instance.StopInput();

        bool isLevelClear = LevelManager.instance.CheckLevelClear();

        if (isV110_CharacterMove && !isLevelClear) {
            TankAnimation.instance.SetDefaultPos_EverySubLevelClear();
        }

        if (!isLevelClear) {
            // Indexing with currentPatternNo - 1 requires the pattern index to be at least 1
            // whenever the level is not yet clear. The path runs from the previous stack to the
            // current base's middle, tank and stack positions.
            Vector3[] _posArray = new Vector3[4] { BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo - 1].StackPos.position, 
                BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo].MiddlePos.position, 
                BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo].TankPos.position, 
                BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo].StackPos.position };

            TankAnimation.instance.AssignPosition(_posArray);
        }
            
        else {
            LevelClear();
        }
        CustomHaptic.instance.Trigger_Heavy();
        // This gives two heavy haptic pulses 0.4 s apart.
        Invoke("DelayHapticTriggerHeavy", 0.4f);
    }

    void DelayHapticTriggerHeavy ()
    {
        CustomHaptic.instance.Trigger_Heavy();
    }

    public void LevelFail ()
    {
        if (!canAcceptCall)
            return;

        canAcceptCall = false;

        RingsManager.instance.StopRingsRotation();
        BallsManager.instance.StopInput();
        BallsManager.instance.StopAllBalls();
        // The continue popup waits 2 s when the cannon explodes and 1 s otherwise.
        if (isV15_ExplodeCannon)
            Invoke("ShowCountinue", 2);
        else
            Invoke("ShowCountinue", 1);
        VoodooSauce.OnGameFinished(false, instance.score);
        Custom_Gameanalytics.instance.SendProgressionEvent(Custom_Gameanalytics.ProgressionState.Fail, "Level_" + PlayerPrefs.GetInt("CurrentLevel", 1));

        if (isV17_AnimalSkins)
            Custom_Gameanalytics.instance.SendDesignEvent(TankAnimation.instance.CurrentTank.myName);

        CustomHaptic.instance.Trigger_Heavy();

        AdsManagerInfo.Instance.AddInsertScreenAds(delegate () {
            
        });

    }

    void ShowCountinue ()
    {
        CountinueScreen.instance.EnablePopup(true);
    }


    void EnableLevelClearScreeen ()
    {
        AdsManagerInfo.Instance.AddInsertScreenAds(delegate () {
            
        });

        // The leaderboard receives the level just cleared before the stored level is increased.
        // For example, clearing level 4 submits 4 and saves 5.
        Leaderboard.instance.SendScoreLeaderboard(PlayerPrefs.GetInt("CurrentLevel", 1));
        LevelClearScreen.instance.EnableObj(true);
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
    }

    public void StartCameraRotation ()
    {
        // Killing existing tweens first stops repeated calls from stacking rotations. The camera
        // then turns 360° every 30 s at a constant speed, forever (loops -1).
        CameraParent.DOKill();
        CameraParent.DOLocalRotate(new Vector3(0, 360, 0), 30, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void StartGameFromMenu ()
    {
        // Both branches require the stack to be out, and the skin variant also waits for the
        // camera move. Input starts only while the menu object is hidden.
        if (isV17_AnimalSkins)
        {
            if (!StackManager.instance.isStackOut)
                return;
            if (!CameraManager.instance.isMovementComplete)
                return;
            if (!Menu.instance.gameObject.activeSelf)
                StartInput();
        } else {
            if (!StackManager.instance.isStackOut)
                return;
            if (!Menu.instance.gameObject.activeSelf)
                StartInput();
        }
    }

    public void ShowInterstitial ()
    {
        VoodooSauce.ShowInterstitial(MyInterstitialCompleteCallback);
    }

    void MyInterstitialCompleteCallback ()
    {
        print("Interstitial Displayed");
    }
}
