/*
 * Builds every manager the game reaches through a static instance, each on a named child of one
 * root, and wires the references between them: stages, tower templates with their rewards, ring
 * patterns, UI texts and buttons, particles and audio. The helpers create a named child at a local
 * position, add one component to it, or give it a renderer with a material. Templates are left
 * inactive for the managers to copy or show, and the root is activated only at the end.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene as code, since Unity's scene files are not written here: Load creates the game's
/// objects with their components and sets the fields that the scene sets, with blank placeholder art.
/// </summary>
public static class GameScene
{
    public static void Load ()
    {
        // Built under an inactive root and then shown, so that each Awake runs after the fields are
        // set, as when Unity loads a scene.
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        Transform root = scene.transform;
        // One empty mesh serves both the gem and the cube particle reference.
        Mesh mesh = new Mesh();
        // This material is shared by the collider material, the chest parts, the ball and every
        // ring piece.
        Material material = new Material(Shader.Find("Standard"));

        Transform cameraParent = New("CameraParent", root).transform;
        GameObject mainCamera = New("Main Camera", cameraParent, new Vector3(0, 10, -20));
        mainCamera.AddComponent<Camera>();
        // The camera and its zoomed spot are siblings under the camera parent, so CameraManager
        // can move the camera straight to ZoomedPos's local position.
        mainCamera.AddComponent<CameraManager>().ZoomedPos = New("ZoomedPos", cameraParent, new Vector3(0, 7, -15)).transform;
        mainCamera.AddComponent<ShakeEffect>();
        Add<GameManager>("GameManager", root).CameraParent = cameraParent;

        RingsManager ringsManager = Add<RingsManager>("RingsManager", root);
        ringsManager.ColliderMat = material;
        // The glass material is a separate object, so comparing a ring's material with it by
        // reference tells glass rings apart.
        ringsManager.ColliderGlassMat = new Material(Shader.Find("Standard"));

        LevelManager levelManager = Add<LevelManager>("LevelManager", root);
        // Ten easy patterns and two of each harder kind, all inactive until RingsManager shows
        // one.
        levelManager.EasyPatterns = Patterns("Easy", 10, levelManager.transform, material);
        levelManager.MediumPatterns = Patterns("Medium", 2, levelManager.transform, material);
        levelManager.HardPatterns = Patterns("Hard", 2, levelManager.transform, material);
        levelManager.ExpertPatterns = Patterns("Expert", 2, levelManager.transform, material);

        BaseManager baseManager = Add<BaseManager>("BaseManager", root);
        // Five stages spaced 20 apart along z, so base 3 stands at z = 60; BaseManager hides those
        // past the level's stage count.
        baseManager.BaseArray = new Base[5];
        for (int i = 0; i < baseManager.BaseArray.Length; i++) {
            Base stage = Add<Base>("Base_" + i, baseManager.transform, new Vector3(0, 0, 20 * i));
            stage.StackPos = New("StackPos", stage.transform).transform;
            // Relative to its base, the tank spot is 8 back and the middle spot 14 back.
            stage.TankPos = New("TankPos", stage.transform, new Vector3(0, 0, -8)).transform;
            stage.MiddlePos = New("MiddlePos", stage.transform, new Vector3(0, 0, -14)).transform;
            stage.ConfettiParticlePos = New("ConfettiParticlePos", stage.transform, new Vector3(0, 3, 0)).transform;
            stage.StaticCollider = Add<BoxCollider>("StaticCollider", stage.transform);
            baseManager.BaseArray[i] = stage;
        }

        StackManager stackManager = Add<StackManager>("StackManager", root);
        // Four inactive tower templates; StackManager copies one per stage and turns on either the
        // gem or the chest of the copy.
        stackManager.StackTowerArray = new GameObject[4];
        for (int i = 0; i < stackManager.StackTowerArray.Length; i++) {
            GameObject tower = New("Tower_" + i, stackManager.transform);
            tower.SetActive(false);
            // Gem and chest share the spot 4 up and start hidden; isGem tells them apart, with the
            // chest keeping false.
            Gem gem = Add<Gem>("Gem", tower.transform, new Vector3(0, 4, 0));
            gem.isGem = true;
            gem.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
            gem.gameObject.AddComponent<BoxCollider>();
            gem.gameObject.SetActive(false);
            Gem chest = Add<Gem>("Chest", tower.transform, new Vector3(0, 4, 0));
            chest.DoorSkeleton = Part("DoorSkeleton", chest.transform, material);
            chest.DoorMiddle = Part("DoorMiddle", chest.transform, material);
            chest.DoorInside = Part("DoorInside", chest.transform, material);
            chest.BodySkeleton = Part("BodySkeleton", chest.transform, material);
            chest.BodyMiddle = Part("BodyMiddle", chest.transform, material);
            Transform gems = New("Gems", chest.transform).transform;
            // The chest holds three gems under one parent.
            chest.GemsForAnimArray = new GameObject[] { New("Gem_0", gems), New("Gem_1", gems), New("Gem_2", gems) };
            chest.gameObject.AddComponent<BoxCollider>();
            chest.gameObject.SetActive(false);
            stackManager.StackTowerArray[i] = tower;
        }

        BallsManager ballsManager = Add<BallsManager>("BallsManager", root);
        // The ball template stays hidden; GenerateBalls activates each copy it makes.
        ballsManager.BallPrefab = Part("Ball", ballsManager.transform, material);
        ballsManager.BallPrefab.SetActive(false);
        // The fire button is a plain Button on its own object, shown or hidden by BallsManager.
        ballsManager.FireBtn = Add<Button>("FireBtn", root).gameObject;

        TankAnimation tankAnimation = Add<TankAnimation>("TankAnimation", root);
        tankAnimation.CurrentTank = Add<Tank>("Cannon_0", tankAnimation.transform);
        tankAnimation.CurrentTank.myName = "Cannon_0";

        HUD_Manager hud = Add<HUD_Manager>("HUD", root);
        // These objects are named so the state print labels their texts as Score, Hits and Gems.
        hud.scoreText = Add<Text>("Score", hud.transform);
        hud.hitCountText = Add<Text>("Hits", hud.transform);
        hud.gemText = Add<Text>("Gems", hud.transform);
        hud.DotsParent = New("Dots", hud.transform).transform;

        Add<Menu>("Menu", root);
        LevelClearScreen levelClearScreen = Add<LevelClearScreen>("LevelClearScreen", root);
        levelClearScreen.LevelClearText = Add<Text>("LevelClear", levelClearScreen.transform);
        levelClearScreen.scoreText = Add<Text>("LevelScore", levelClearScreen.transform);
        levelClearScreen.BestScoreText = Add<Text>("BestScore", levelClearScreen.transform);
        levelClearScreen.LeaderboardBtn = Add<Button>("LeaderboardBtn", levelClearScreen.transform);
        Add<CountinueScreen>("CountinueScreen", root);
        Popup popup = Add<Popup>("Popup", root);
        // Index 0 matches Popup.PopUpEnum.ReadyForBossLevel, which Popup.EnableObj casts to an
        // index.
        popup.PopUpArray = new GameObject[] { New("ReadyForBossLevel", popup.transform) };
        popup.PopUpArray[0].SetActive(false);

        ThemeManager themeManager = Add<ThemeManager>("ThemeManager", root);
        themeManager.ThemeArray = new GameObject[] { New("Theme_0", root), New("Theme_1", root), New("Theme_Ice", root) };
        // The ice theme is the third entry, index 2.
        themeManager.iceThemeNo = 2;
        ColorManager colorManager = Add<ColorManager>("ColorManager", root);
        colorManager.ColorArray = new ColorObj[3];
        for (int i = 0; i < colorManager.ColorArray.Length; i++) {
            colorManager.ColorArray[i] = new ColorObj { StackArray = new Color32[4] };
            for (int c = 0; c < colorManager.ColorArray[i].StackArray.Length; c++)
                colorManager.ColorArray[i].StackArray[c] = new Color32((byte)(60 * c), (byte)(100 * i), 200, 255);
        }
        RockManager rockManager = Add<RockManager>("RockManager", root);
        // RockManager records these positions when it wakes and restores them on reset.
        rockManager.RockArray = new GameObject[] { New("Rock_0", root, new Vector3(-8, 0, 5)), New("Rock_1", root, new Vector3(8, 0, 25)), New("Rock_2", root, new Vector3(-8, 0, 45)) };

        Particles_Manager particles = Add<Particles_Manager>("Particles_Manager", root);
        particles.SnowFallParticle = Add<ParticleSystem>("SnowFall", particles.transform);
        particles.SplashLongParticle = Add<ParticleSystem>("SplashLong", particles.transform);
        particles.RightHitParticle = Add<ParticleSystem>("RightHit", particles.transform);
        // Play_RightHit_Particle reads a MeshFilter from this object to swap its mesh.
        particles.RightHitParticle.gameObject.AddComponent<MeshFilter>();
        particles.RightHitParticle.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        particles.DiamondCollectParticle = Add<ParticleSystem>("DiamondCollect", particles.transform);
        particles.ConfettiParticle = Add<ParticleSystem>("Confetti", particles.transform);
        particles.CubeParticleRef = New("CubeParticleRef", particles.transform);
        particles.CubeParticleRef.AddComponent<MeshFilter>().sharedMesh = mesh;

        AudioManager audioManager = Add<AudioManager>("AudioManager", root);
        audioManager.audioSource = audioManager.gameObject.AddComponent<AudioSource>();
        // A one-sample, one-channel clip at 44100 Hz, not streamed.
        audioManager.LevelClearClip = AudioClip.Create("LevelClear", 1, 1, 44100, false);
        Add<AudioManager_Pitch>("AudioManager_Pitch", root);
        // LocalizationManager reads its file in Awake, which runs only once the root is activated.
        Add<LocalizationManager>("LocalizationManager", root);
        Add<Leaderboard>("Leaderboard", root);
        FPSCounter fpsCounter = Add<FPSCounter>("FPSCounter", root);
        fpsCounter.FPSText = Add<Text>("FPS", fpsCounter.transform);
        Add<GetSystemLanguage>("GetSystemLanguage", root);
        RotateInputData rotateInputData = Add<RotateInputData>("RotateInputData", root);
        // These input fields are where the edit command writes its values.
        rotateInputData.ringInput = Add<InputField>("RingInput", rotateInputData.transform);
        rotateInputData.rotationTypeInput = Add<InputField>("RotationTypeInput", rotateInputData.transform);
        rotateInputData.durationInput = Add<InputField>("DurationInput", rotateInputData.transform);
        Add<Custom_Gameanalytics>("Custom_Gameanalytics", root);
        Add<CustomHaptic>("CustomHaptic", root);

        // Activating the root runs Awake on the components of active objects, now that all the
        // fields above are set.
        scene.SetActive(true);
    }

    /// <summary>
    /// The child is parented without keeping its world position, then placed; the default position
    /// is the parent's origin.
    /// </summary>
    static GameObject New (string name, Transform parent, Vector3 localPosition = default)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = localPosition;
        return obj;
    }

    /// <summary>
    /// Creates a named child with one added component of type T and returns the component for
    /// wiring.
    /// </summary>
    static T Add<T> (string name, Transform parent, Vector3 localPosition = default) where T : Component, new()
    {
        return New(name, parent, localPosition).AddComponent<T>();
    }

    /// <summary>
    /// Adds only a MeshRenderer with the given material, with no mesh filter.
    /// </summary>
    static GameObject Part (string name, Transform parent, Material material)
    {
        GameObject part = New(name, parent);
        part.AddComponent<MeshRenderer>().sharedMaterial = material;
        return part;
    }

    // Inactive prefabs of two rings, each of four pieces, resting 0.51 up.
    static PresetPattern[] Patterns (string name, int count, Transform parent, Material material)
    {
        PresetPattern[] patterns = new PresetPattern[count];
        for (int i = 0; i < count; i++) {
            patterns[i] = Add<PresetPattern>(name + "Pattern_" + i, parent);
            patterns[i].gameObject.SetActive(false);
            for (int r = 0; r < 2; r++) {
                // Both rings share one position and a rotation duration of 10.
                RingElement ring = Add<RingElement>("Ring_" + r, patterns[i].transform, new Vector3(0, 0.51f, 0));
                ring.rotationDuration = 10;
                for (int p = 0; p < 4; p++)
                    Part("Piece_" + p, ring.transform, material);
                patterns[i].RingList.Add(ring);
            }
        }
        return patterns;
    }
}
