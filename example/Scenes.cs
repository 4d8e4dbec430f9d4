/*
 * Builds every scene and prefab in code and registers each builder with Host by scene index. The
 * game scene creates the Mods data first, because the level manager, object pool and background
 * generators all share it. It then builds scenery, the canvas with its panel prefabs, the
 * managers, the player and the track, setting component fields directly. Templates go through
 * Asset, which hands them to Host.MarkAsset. Buttons and toggles are wired with persistent calls
 * that name handler methods, so Game.Tap and Game.Flip reach the same handlers a touch would.
 */
using System.Collections.Generic;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

// The build's scenes and prefabs, made in code: 0 the splash, 1 the game, 2 a stage for the
// components the game scene does not use.
public static class Scenes
{
    /// <summary>
    /// The Z size of each road's collider; the respawn marker sits 2 units inside the near end, at
    /// -100 / 2 + 2 = -48.
    /// </summary>
    public const float RoadLength = 100f;
    public const float WallLength = 20f;
    /// <summary>
    /// The three lane X positions come from Config and are shared by the player, spawners and
    /// pickups.
    /// </summary>
    static readonly float Right = Config.RightXPos, Centre = Config.CenterXPos, Left = Config.LeftXPos;

    public static void Register()
    {
        // The index is what SceneManager.LoadScene, the load command and
        // SplashScreenScript.levelToGoTo use.
        Host.RegisterScene(0, BuildSplash);
        Host.RegisterScene(1, BuildGame);
        Host.RegisterScene(2, BuildStage);
    }

    static void BuildSplash()
    {
        GameObject splash = Ui("Splash", null);
        splash.AddComponent<SplashScreenScript>().levelToGoTo = 1;
        Tmp("Logo", splash.transform, "Endless Runner");
    }

    // ---------------------------------------------------------------- scene 1: the game

    static void BuildGame()
    {
        Mods mods = BuildMods();

        GameObject scenery = Obj("Scenery");
        // Earth sits 40 below and 125.6 ahead of the origin and turns with Rotate1 at a rotation
        // value of 10.
        GameObject earth = Obj("Earth", null, 0, -40, 125.6f);
        earth.AddComponent<FixPosition>().earth = true;
        earth.AddComponent<Rotate1>().rotation = 10f;
        GameObject decor = Obj("DecorSpawner", null, 0, 0, 45);
        decor.AddComponent<FixPosition>().spawner = true;
        ItemSpawner spawner = decor.AddComponent<ItemSpawner>();
        // Bird and Rocket are the templates made by Decor; the two spawn points are 25 to either
        // side of the origin, at heights 8 and 12, and spawned objects go under Scenery.
        spawner.itemsToBeSpawned = new List<GameObject> { Decor("Bird", false), Decor("Rocket", true) };
        spawner.spawnTransforms = new List<Transform>
        {
            Obj("DecorLeft", decor.transform, -25, 8, 0).transform,
            Obj("DecorRight", decor.transform, 25, 12, 0).transform
        };
        spawner.spawnedObjectsParent = scenery.transform;
        spawner.poolSize = 3;
        spawner.timeGabValue = 3f;
        spawner.firstSpawnAfter = 2f;
        spawner.isGameRunning = true;

        GameObject canvas = BuildCanvas();

        LevelManager level = Obj("LevelManager").AddComponent<LevelManager>();
        level.mods = mods;
        level.currentMod = ModNames.Male;

        GameObject lives = Obj("LiveSystem");
        lives.AddComponent<LiveSystemConfiguration>().LiveAdditionTime = 1;
        lives.AddComponent<LiveSystem>();

        GameObject sfxObject = Obj("SFXManager");
        sfxObject.AddComponent<AudioSource>();
        SFXManager sfx = sfxObject.AddComponent<SFXManager>();
        // Each Clip is a silent mono clip of the given length; its name is what Game prints after
        // ♪ when it is played, so these names make up the sound lines of a transcript.
        sfx.buttonClickSound = Clip("click", 0.2f);
        sfx.startBtn = Clip("whistle", 0.8f);
        sfx.startComment = Clip("comment: here we go", 1.5f);
        sfx.menuClips = new List<AudioClip> { Clip("comment: welcome", 1.5f), Clip("comment: ready to run?", 1.2f) };
        sfx.jumped = new List<AudioClip> { Clip("comment: what a jump", 0.8f) };
        sfx.evadedEnemies = new List<AudioClip> { Clip("comment: dodged him", 1f) };
        sfx.powerUpCollected = new List<AudioClip> { Clip("comment: power-up", 1f) };
        sfx.left = new List<AudioClip> { Clip("comment: to the left", 0.6f) };
        sfx.right = new List<AudioClip> { Clip("comment: to the right", 0.6f) };
        sfx.lost = Clip("comment: oh no", 1.2f);
        sfx.random = new List<AudioClip> { Clip("comment: keep going", 1.2f), Clip("crowd cheering", 1f) };

        GameObject music = Obj("MainMusic");
        // A 120-second clip for the music source.
        music.AddComponent<AudioSource>().clip = Clip("music", 120f);
        music.AddComponent<MainMusicManager>();
        music.AddComponent<MusicStarter>();

        Obj("UIManager").AddComponent<UIManager>();
        Obj("ElementsMover").AddComponent<ElementsMover>();
        Obj("ObjectPooling").AddComponent<ObjectPooling>().modsData = mods;
        Obj("RotationManager").AddComponent<RotationManager>();
        Obj("LeanTouch").AddComponent<LeanTouch>();

        MobileAds_Manager ads = Obj("MobileAdsManager").AddComponent<MobileAds_Manager>();
        ads.appsInfo = new List<MobileAdInfo>
        {
            new MobileAdInfo
            {
                target = MobileAdInfo.Target.AndroidTest,
                AppId = "ca-app-pub-3940256099942544~3347511713",
                RewardedId = "ca-app-pub-3940256099942544/5224354917"
            }
        };
        ads.useTest = true;
        ads.testDevicesIDs = new List<string>();
        level.mobileAdsManager = ads;
        // The level manager gets the decor spawner's transform as its obstaclesSpawner.
        level.obstaclesSpawner = decor.transform;

        BuildPlayer();
        BuildTrack(mods);
    }

    static GameObject BuildCanvas()
    {
        GameObject canvas = Ui("Canvas", null);
        // Manager_UI gets prefabs for the menu, lives, settings, gameplay, result and pause
        // panels, while the question panel, notices, loading and notification objects already
        // exist in the scene, inactive.
        Manager_UI ui = canvas.AddComponent<Manager_UI>();

        ui.questionsPanelPrefab = BuildQuestionPanel(canvas.transform);
        ui.shieldPowerUpTxt = Notice("ShieldNotice", canvas.transform, "Shield!");
        ui.vitaIronPowerUpTxt = Notice("VitaIronNotice", canvas.transform, "Vita Iron!");
        ui.addLifePowerUpTxt = Notice("AddLifeNotice", canvas.transform, "Extra life!");
        ui.slowMotionPowerUpTxt = Notice("SlowMotionNotice", canvas.transform, "Slow motion!");
        ui.multiplePowerUpTxt = Notice("BoostNotice", canvas.transform, "Double packs!");

        GameObject loading = Tmp("LoadingPanel", canvas.transform, "Loading...").gameObject;
        loading.SetActive(false);
        // Ui creates a RectTransform from the start, so this cast does not give null.
        ui.loadingPanel = loading.transform as RectTransform;

        GameObject notification = Ui("NotificationPanel", canvas.transform);
        // The text starts empty, so the notification shows nothing on screen until something fills
        // it in.
        Tmp("NotificationText", notification.transform, "");
        notification.SetActive(false);
        ui.notificationPanel = notification;

        ui.mainMenuPanelPrefab = MainMenuPrefab();
        ui.livesPanelPrefab = LivesPanelPrefab();
        ui.settingsPanelPrefab = SettingsPrefab();
        ui.gamePlayPanelPrefab = GamePlayPrefab();
        ui.gameResultPanelPrefab = GameResultPrefab();
        ui.gamePausePanelPrefab = GamePausePrefab();
        return canvas;
    }

    static GameObject BuildQuestionPanel(Transform canvas)
    {
        MCQQuestionList list = ScriptableObject.CreateInstance<MCQQuestionList>();
        list.name = "Questions";
        // rightAnswerIndex counts from 1 here: the milk question's 2 points to Yogurt, the second
        // of its three answers.
        list.questions = new List<MCQQuestionInfo>
        {
            Mcq("Which food is made from milk?", 2, "Bread", "Yogurt", "Rice"),
            Mcq("How many players does a football team have on the field?", 1, "11", "9", "7"),
            Mcq("Which vitamin does sunlight help the body make?", 3, "Vitamin C", "Vitamin A", "Vitamin D"),
            Mcq("Which mineral keeps bones strong?", 1, "Calcium", "Sodium", "Gold")
        };

        GameObject panel = Ui("QuestionPanel", canvas);
        Question question = panel.AddComponent<Question>();
        question.mcqList = list;
        question.questionTxt = Tmp("QuestionText", panel.transform, "");
        question.questionTxt.gameObject.AddComponent<UIText>();
        question.AnsTxts = new List<TextMeshProUGUI>();
        Button[] answers = new Button[3];
        // Each answer button gets its own TMP child, and AnsTxts is filled in the same order as
        // AnsBtn1 to AnsBtn3.
        for (int i = 0; i < 3; i++)
        {
            answers[i] = Btn("Answer" + (i + 1), panel.transform);
            TextMeshProUGUI text = Tmp("AnswerText" + (i + 1), answers[i].transform, "");
            text.gameObject.AddComponent<UIText>();
            question.AnsTxts.Add(text);
        }
        question.AnsBtn1 = answers[0];
        question.AnsBtn2 = answers[1];
        question.AnsBtn3 = answers[2];
        question.hint = Tmp("Hint", panel.transform, "Only your first answer counts").gameObject;
        // The panel starts inactive, so its answer buttons cannot be tapped until it is shown.
        panel.SetActive(false);
        return panel;
    }

    static GameObject MainMenuPrefab()
    {
        GameObject root = Ui("MainMenu", null);
        MainMenu_UI menu = root.AddComponent<MainMenu_UI>();
        Tmp("BestPacksLabel", root.transform, "Best packs");
        menu.highScoreText = Tmp("BestPacks", root.transform, "-");
        Tmp("BestYogurtLabel", root.transform, "Best yogurt");
        menu.highScoreYogurtText = Tmp("BestYogurt", root.transform, "-");
        Button start = Btn("Start", root.transform, menu, "OnStartGame_Clicked");
        LeanTweener pulse = start.gameObject.AddComponent<LeanTweener>();
        pulse.OnReachedTarget = new UnityEvent();
        // Besides OnStartGame_Clicked, the Start button gets a second persistent call to the
        // tweener's ClickPulse with the argument 1.2.
        start.onClick.AddPersistentCall(pulse, "ClickPulse", 1.2f);
        Btn("Settings", root.transform, menu, "OnSettings_Clicked");
        Btn("Exit", root.transform, menu, "OnExit_Clicked");
        // Empty RectTransforms used only as positions where the lives and settings panels can be
        // placed.
        menu.livesPanelMainMenuPosition = Ui("LivesPanelPosition", root.transform).transform as RectTransform;
        menu.settingsPanelPosition = Ui("SettingsPosition", root.transform).transform as RectTransform;
        return Asset(root);
    }

    static GameObject LivesPanelPrefab()
    {
        GameObject root = Ui("LivesPanel", null);
        UI_LivesPanel panel = root.AddComponent<UI_LivesPanel>();
        Tmp("LivesLabel", root.transform, "Lives");
        panel.currentLivesCountText = Tmp("LivesCount", root.transform, "");
        panel.currentLiveTimerText = Tmp("LivesTimer", root.transform, "");
        panel.currentLivesTimerImage = Ui("LivesTimerImage", root.transform).AddComponent<Image>();
        // These buttons are created without persistent calls and are handed to UI_LivesPanel as
        // GameObjects.
        panel.continueButton = Btn("LivesContinue", root.transform).gameObject;
        panel.addNewLifeButton = Btn("LivesAd", root.transform).gameObject;
        panel.or = Tmp("Or", root.transform, "or").gameObject;
        panel.addNewLifeButtonQuestion = Btn("LivesQuestion", root.transform).gameObject;
        panel.backButton = Btn("LivesBack", root.transform).gameObject;
        panel.waitingTime = 3f;
        return Asset(root);
    }

    static GameObject SettingsPrefab()
    {
        GameObject root = Ui("Settings", null);
        Settings_UI settings = root.AddComponent<Settings_UI>();
        // The names Music, Sound and Vibration are what the toggle command takes; the screen shows
        // them as [Music: on] or [Music: off].
        settings.musicToggle = Tgl("Music", root.transform, settings, "OnMusicToggle_CallBack");
        settings.sfxToggle = Tgl("Sound", root.transform, settings, "OnSFXToggle_CallBack");
        settings.vibrationToggle = Tgl("Vibration", root.transform, settings, "OnVibrationToggle_CallBack");
        Btn("Close", root.transform, settings, "OnCloseSettings_Clicked");
        return Asset(root);
    }

    static GameObject GamePlayPrefab()
    {
        // The tutorial is a separate template that the HUD refers to through tutorialUI, not a
        // child of the gameplay panel.
        GameObject tutorial = Ui("Tutorial", null);
        Tmp("TutorialText", tutorial.transform, "Swipe left or right to change lane, up to jump");
        Asset(tutorial);

        GameObject root = Ui("GamePlay", null);
        GamePlay_UI hud = root.AddComponent<GamePlay_UI>();
        GameObject elements = Ui("GamePlayElements", root.transform);
        hud.gamePlayElements = elements;
        hud.livesTxt = Tmp("Lives", elements.transform, "");
        hud.packsImageGO = Ui("PacksIcon", elements.transform);
        hud.packsImageGO.AddComponent<Image>();
        Tmp("PacksLabel", elements.transform, "Packs");
        hud.packsCountText = Tmp("PacksCount", elements.transform, "0");
        hud.yogurtImageGO = Ui("YogurtIcon", elements.transform);
        hud.yogurtImageGO.AddComponent<Image>();
        Tmp("YogurtLabel", elements.transform, "Yogurt");
        hud.yogurtCountText = Tmp("YogurtCount", elements.transform, "0");
        GameObject powerUp = Ui("PowerUpTimer", elements.transform);
        powerUp.AddComponent<Image>();
        Ui("PowerUpIcon", powerUp.transform).AddComponent<Image>();
        // The power-up timer starts hidden.
        powerUp.SetActive(false);
        hud.powerUpImage = powerUp;
        // The HUD's Pause button calls OnBackFromGamePlayUI.
        Btn("Pause", elements.transform, hud, "OnBackFromGamePlayUI");
        hud.livesPanelGamePlayPosition = Ui("LivesPanelPosition", root.transform).transform as RectTransform;
        hud.tutorialUI = tutorial;
        return Asset(root);
    }

    static GameObject GameResultPrefab()
    {
        GameObject root = Ui("GameResult", null);
        GameResult_UI result = root.AddComponent<GameResult_UI>();
        Tmp("ResultTitle", root.transform, "Game over");
        Tmp("ResultPacksLabel", root.transform, "Packs");
        result.coinsValueText = Tmp("ResultPacks", root.transform, "0");
        Tmp("ResultYogurtLabel", root.transform, "Yogurt");
        result.yogurtValueText = Tmp("ResultYogurt", root.transform, "0");
        result.currentLivesCountText = Tmp("ResultLives", root.transform, "");
        result.currentLiveTimerText = Tmp("ResultTimer", root.transform, "");
        result.currentLivesTimerImage = Ui("ResultTimerImage", root.transform).AddComponent<Image>();
        result.loadingUI = Tmp("ResultLoading", root.transform, "Loading...").gameObject;
        // The loading text starts inactive.
        result.loadingUI.SetActive(false);
        result.addNewLifeButton = Btn("ResultAddLife", root.transform).gameObject;
        result.continueButton = Btn("ResultContinue", root.transform).gameObject;
        result.backButton = Btn("ResultBack", root.transform).gameObject;
        result.enableInteraction = true;
        return Asset(root);
    }

    static GameObject GamePausePrefab()
    {
        GameObject root = Ui("GamePause", null);
        GamePause_UI pause = root.AddComponent<GamePause_UI>();
        Tmp("PauseTitle", root.transform, "Paused");
        Btn("PauseContinue", root.transform, pause, "OnContinueGamePlay_Clicked");
        Btn("PauseExit", root.transform, pause, "OnExitGamePlay_Clicked");
        return Asset(root);
    }

    static void BuildPlayer()
    {
        // The player starts in the centre lane at z 5 and carries the Player tag, with a capsule
        // two units tall whose base rests on y 0.
        GameObject player = Obj("Player", null, Centre, 0, 5);
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        CapsuleCollider body = player.AddComponent<CapsuleCollider>();
        body.radius = 0.5f;
        body.height = 2f;
        body.center = new Vector3(0, 1, 0);
        PlayerController controller = player.AddComponent<PlayerController>();
        player.AddComponent<PlayerRig>();

        // The ball rests at z 1.5 in front of the player; the kick tweener moves it between
        // BallStart at 1.5 and BallTarget at 3 in 0.2 s.
        GameObject ball = Obj("Ball", player.transform, 0, 0.3f, 1.5f);
        Rotate spin = ball.AddComponent<Rotate>();
        spin.rotationAxis = new Vector3(1, 0, 0);
        spin.speed = 720f;
        LeanTweener kick = ball.AddComponent<LeanTweener>();
        kick.tweenTime = 0.2f;
        kick.TargetPosition = Obj("BallTarget", player.transform, 0, 0.3f, 3f).transform;
        kick.InitialPosition = Obj("BallStart", player.transform, 0, 0.3f, 1.5f).transform;
        kick.OnReachedTarget = new UnityEvent();

        GameObject shield = Obj("Shield", player.transform);
        shield.SetActive(false);

        // The camera is a child of the player, so it moves with it; its two marker points are also
        // children of the player.
        GameObject cam = Obj("Camera", player.transform, 0, 2, -6);
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(15, 0, 0);
        CameraController camera = cam.AddComponent<CameraController>();
        camera.gameplayPosition = Obj("CameraGameplayPoint", player.transform, 0, 5, -10).transform;
        camera.vitaIronPosition = Obj("CameraVitaIronPoint", player.transform, 0, 9, -18).transform;
        PostProcessingBehaviour post = cam.AddComponent<PostProcessingBehaviour>();
        // The post-processing behaviour gets a new, empty profile.
        post.profile = ScriptableObject.CreateInstance<PostProcessingProfile>();

        // A TMP text outside the canvas, placed 5 units to one side of the centre lane and hidden
        // until used.
        GameObject addLife = Obj("AddLifeText", null, Centre - 5, 4, 5);
        addLife.AddComponent<TextMeshProUGUI>().text = "+1 Life";
        addLife.AddComponent<FixPosition>().powerUpTxt = true;
        addLife.SetActive(false);

        controller.ballTweener = kick;
        controller.shield = shield;
        controller.hitsWhileHasShield = 2;
        controller.addLifePanel = addLife;
        // Shield, Vita Iron, boost and slow motion each get an icon sprite named after them and a
        // time value; the three timed power-ups use 10.
        controller.powerUpsInfo = new List<PowerUpInfo>
        {
            PowerUp(ObjectType.PowerUpShield, "shield icon", -1f),
            PowerUp(ObjectType.VitaIronPowerUp, "vita iron icon", 10f),
            PowerUp(ObjectType.PowerUpBoost, "boost icon", 10f),
            PowerUp(ObjectType.PowerUpSlowMotion, "slow motion icon", 10f)
        };
    }

    static PowerUpInfo PowerUp(ObjectType type, string icon, float time)
    {
        return new PowerUpInfo { type = type, icon = new Sprite { name = icon }, time = time };
    }

    static void BuildTrack(Mods mods)
    {
        GameObject grounds = Obj("Grounds", null, 0, 0, -10);
        // The base collider of the Grounds and Walls objects is disabled; the BackgroundGenerator
        // builds the track from the Mods roads and walls.
        BoxCollider start = Box(grounds, new Vector3(30, 1, 20), new Vector3(0, -0.5f, 0), false);
        start.enabled = false;
        BackgroundGenerator roads = grounds.AddComponent<BackgroundGenerator>();
        roads.mods = mods;
        roads.grounds = true;

        // At x 15, the Walls object is half of a road's 30-unit width from the centre.
        GameObject wallsObject = Obj("Walls", null, 15, 0, -10);
        start = Box(wallsObject, new Vector3(1, 10, 20), new Vector3(0, 5, 0), false);
        start.enabled = false;
        BackgroundGenerator walls = wallsObject.AddComponent<BackgroundGenerator>();
        walls.mods = mods;
        walls.walls = true;

        // The Destroyer sits at z 5 - 160.6 = -155.6, and the CoinsSensor at z 175, which is 170
        // ahead of the player's starting z of 5.
        GameObject destroyer = Obj("Destroyer", null, 0, 0, 5 - 160.6f);
        destroyer.AddComponent<FixPosition>().destroyer = true;
        Box(destroyer, new Vector3(200, 100, 1), Vector3.zero, true);
        // A trigger collider raises trigger events only when one side of the contact has a
        // Rigidbody, so each of these wide triggers gets one.
        destroyer.AddComponent<Rigidbody>();
        destroyer.AddComponent<Destroyer>();

        GameObject sensor = Obj("CoinsSensor", null, 0, 0, 5 + 170f);
        sensor.AddComponent<FixPosition>().CoinsSensor = true;
        Box(sensor, new Vector3(200, 100, 1), Vector3.zero, true);
        sensor.AddComponent<Rigidbody>();
        sensor.AddComponent<CoinsSensor>();
    }

    // The Mods asset with its prefabs: roads and walls for each mod, and the pooled objects.
    static Mods BuildMods()
    {
        GameObject roadA = Road("RoadA");
        // This yogurt is placed directly on the road, not taken from a pool: Pickup is called with
        // asset false, and the yogurt is then parented to the road.
        Yogurt(roadA, Centre, -40);
        Coins(roadA, Centre, -30, 4);
        Enemy(roadA, ObjectType.ShortObstacle, Centre, -5, true);
        Coins(roadA, Left, 5, 4);
        Enemy(roadA, ObjectType.IdleEnemy, Right, 10);
        PowerUpSpawner(roadA, Centre, 25);
        Enemy(roadA, ObjectType.LeftEnemy, Left, 40);
        // Asset is called after the road's contents are added, so the whole road with its children
        // is marked as one.
        Asset(roadA);

        GameObject roadB = Road("RoadB");
        Coins(roadB, Centre, -35, 4);
        Placed(roadB, "BoostPowerUp", ObjectType.PowerUpBoost, Centre, -15);
        Coins(roadB, Right, -20, 4);
        Enemy(roadB, ObjectType.DeadObstacle, Centre, 0, true);
        Enemy(roadB, ObjectType.RightEnemy, Right, 15);
        PowerUpSpawner(roadB, Left, 20);
        Coins(roadB, Centre, 30, 4);
        Asset(roadB);

        GameObject roadC = Road("RoadC");
        Placed(roadC, "AddLifePowerUp", ObjectType.PowerUpAddLife, Centre, -30);
        Coins(roadC, Centre, -20, 4);
        Placed(roadC, "SlowMotionPowerUp", ObjectType.PowerUpSlowMotion, Right, -10);
        Enemy(roadC, ObjectType.ShortObstacle, Left, 0);
        Coins(roadC, Right, 5, 4);
        Enemy(roadC, ObjectType.RunnerEnemy, Centre, 20, true);
        PowerUpSpawner(roadC, Right, 35);
        Asset(roadC);

        GameObject wallA = Wall("WallA");
        GameObject wallB = Wall("WallB");

        GameObject coin = Pickup("Coin", ObjectType.Coin, Clip("coin", 0.3f));
        // The tacklers use 3×2×1 colliders; only the right one has isRight set.
        GameObject leftTackler = Enemy<HumanObstacle>("LeftTackler", new Vector3(3, 2, 1), true);
        GameObject rightTackler = Enemy<HumanObstacle>("RightTackler", new Vector3(3, 2, 1), true);
        rightTackler.GetComponent<HumanObstacle>().isRight = true;
        GameObject idle = Enemy<IdleEnemy>("IdleEnemy", new Vector3(3, 2, 1), true);
        GameObject runner = Enemy<RunnerEnemy>("RunnerEnemy", new Vector3(3, 2, 1), true);
        GameObject low = Enemy<ShortObstacle>("ShortObstacle", new Vector3(3, 1, 1), false);
        GameObject high = Enemy<Obstacles>("DeadObstacle", new Vector3(3, 3, 1), false);
        GameObject shield = PowerUpItem("ShieldPowerUp", ObjectType.PowerUpShield);
        GameObject vitaIron = PowerUpItem("VitaIronPowerUp", ObjectType.VitaIronPowerUp);

        Mods mods = ScriptableObject.CreateInstance<Mods>();
        mods.name = "Mods";
        mods.modsList = new List<Mod>();
        // Both mods share the same road, wall and pool templates; only modName differs.
        foreach (ModNames name in new[] { ModNames.Male, ModNames.Female })
        {
            mods.modsList.Add(new Mod
            {
                modName = name,
                roads = new List<GameObject> { roadA, roadB, roadC },
                walls = new List<GameObject> { wallA, wallB },
                types = new List<ModType>
                {
                    Pool(ObjectType.Coin, coin, 12),
                    Pool(ObjectType.LeftEnemy, leftTackler, 2),
                    Pool(ObjectType.RightEnemy, rightTackler, 2),
                    Pool(ObjectType.IdleEnemy, idle, 2),
                    Pool(ObjectType.RunnerEnemy, runner, 2),
                    Pool(ObjectType.ShortObstacle, low, 3),
                    Pool(ObjectType.DeadObstacle, high, 3),
                    Pool(ObjectType.PowerUpShield, shield, 2),
                    Pool(ObjectType.VitaIronPowerUp, vitaIron, 2)
                }
            });
        }
        return mods;
    }

    static ModType Pool(ObjectType type, GameObject prefab, int amount)
    {
        // Each pooled type has a single prefab; amountToPool is the number requested for that
        // type, for example 12 coins.
        return new ModType { type = type, prefabs = new List<GameObject> { prefab }, amountToPool = amount };
    }

    static GameObject Road(string name)
    {
        GameObject road = Obj(name);
        road.tag = "Road";
        // The road's box is 30 wide and 100 long; with a height of 1 and a centre at -0.5, its top
        // face sits at y 0.
        Box(road, new Vector3(30, 1, RoadLength), new Vector3(0, -0.5f, 0), false);
        road.AddComponent<CoinsSpawner>().CoinsEnemiesSpawners = new List<GameObject>();
        // The respawn marker is a full-width 30×2×1 trigger that rises from y 0 to y 2.
        Marker(road, "RespawnPoint", Centre, 0, -RoadLength / 2 + 2, new Vector3(30, 2, 1), new Vector3(0, 1, 0));
        return road;
    }

    static GameObject Wall(string name)
    {
        GameObject wall = Obj(name);
        wall.tag = "Road";
        // The wall's box has a centre at y 5 and a height of 10, so it rises from y 0 to y 10.
        Box(wall, new Vector3(1, 10, WallLength), new Vector3(0, 5, 0), false);
        wall.AddComponent<CoinsSpawner>().CoinsEnemiesSpawners = new List<GameObject>();
        return Asset(wall);
    }

    static GameObject Marker(GameObject road, string tag, float x, float y, float z, Vector3 size, Vector3 center)
    {
        GameObject marker = Obj(tag, road.transform, x, y, z);
        // The marker's object name and its tag are the same string.
        marker.tag = tag;
        Box(marker, size, center, true);
        return marker;
    }

    static GameObject Spawner(GameObject road, string tag, float x, float y, float z)
    {
        GameObject marker = Marker(road, tag, x, y, z, Vector3.one, Vector3.zero);
        marker.AddComponent<Spawned>();
        // Each marker is added to the road's CoinsSpawner list in the order it was created, and
        // gets a 1×1×1 trigger and a Spawned component.
        road.GetComponent<CoinsSpawner>().CoinsEnemiesSpawners.Add(marker);
        return marker;
    }

    static void Coins(GameObject road, float x, float z, int count)
    {
        GameObject marker = Spawner(road, "CoinSpawner", x, 1, z);
        // The coin points are 4 units apart along z: count 4 at z -30 gives points at local z -30,
        // -26, -22 and -18 on the road.
        for (int i = 0; i < count; i++)
            Obj("CoinPoint", marker.transform, 0, 0, i * 4);
    }

    static void Enemy(GameObject road, ObjectType type, float x, float z, bool evadeMarker = false)
    {
        Spawner(road, "EnemySpawner", x, 0, z).AddComponent<EnemyType>().enemyType = type;
        if (evadeMarker)
            Marker(road, "EvadedEnemy", Centre, 0, z + 3, new Vector3(30, 2, 1), new Vector3(0, 1, 0));
    }

    static void PowerUpSpawner(GameObject road, float x, float z)
    {
        Spawner(road, "PowerUpSpawner", x, 1, z);
    }

    static void Yogurt(GameObject road, float x, float z)
    {
        GameObject yogurt = Pickup("Yogurt", ObjectType.Yogurt, Clip("yogurt", 0.4f), false);
        // With worldPositionStays false, the next line's position is read in the road's own space.
        yogurt.transform.SetParent(road.transform, false);
        yogurt.transform.localPosition = new Vector3(x, 1, z);
    }

    static void Placed(GameObject road, string name, ObjectType type, float x, float z)
    {
        GameObject item = PowerUpItem(name, type, false);
        item.transform.SetParent(road.transform, false);
        item.transform.localPosition = new Vector3(x, 1, z);
    }

    static GameObject Pickup(string name, ObjectType type, AudioClip clip, bool asset = true)
    {
        GameObject item = Obj(name);
        // Coins and yogurt share the Coin tag; their EnemyType value is what tells them apart.
        item.tag = "Coin";
        item.AddComponent<EnemyType>().enemyType = type;
        item.AddComponent<AudioSource>().clip = clip;
        item.AddComponent<Coin>();
        GameObject mesh = Obj("Mesh", item.transform);
        mesh.AddComponent<MeshFilter>().mesh = new UnityEngine.Mesh();
        mesh.AddComponent<MeshRenderer>();
        Box(item, new Vector3(1.5f, 1.5f, 1.5f), Vector3.zero, true);
        return asset ? Asset(item) : item;
    }

    static GameObject PowerUpItem(string name, ObjectType type, bool asset = true)
    {
        GameObject item = Obj(name);
        item.tag = "PowerUp";
        item.AddComponent<EnemyType>().enemyType = type;
        Box(item, new Vector3(2, 2, 2), Vector3.zero, true);
        GameObject mesh = Obj("Mesh", item.transform);
        mesh.AddComponent<MeshFilter>().mesh = new UnityEngine.Mesh();
        mesh.AddComponent<MeshRenderer>();
        ItemAnimations animations = item.AddComponent<ItemAnimations>();
        // When picked, the item rises 0.4 over 0.5 s and turns 180 degrees over 1 s.
        animations.pickedAnimations = new List<ItemAnimation>
        {
            new ItemAnimation { animation = Animations.MoveY, values = new List<float> { 0f, 0.4f }, time = 0.5f },
            new ItemAnimation { animation = Animations.RotateY, values = new List<float> { 0f, 180f }, time = 1f }
        };
        return asset ? Asset(item) : item;
    }

    static GameObject Enemy<T>(string name, Vector3 size, bool animated) where T : Obstacles
    {
        GameObject enemy = Obj(name);
        enemy.tag = "Obstacle";
        if (animated)
            enemy.AddComponent<Animator>();
        enemy.AddComponent<T>().isSpawn = true;
        // The collider's centre sits at half its height, so its base rests on y 0: a height of 2
        // gives a centre of 1 and a span from 0 to 2.
        Box(enemy, size, new Vector3(0, size.y / 2, 0), true);
        return Asset(enemy);
    }

    static GameObject Decor(string name, bool rocket)
    {
        GameObject decor = Obj(name);
        Rotate1 rotate = decor.AddComponent<Rotate1>();
        // Rockets use a rotation value of 60 and birds 90, both with random rotation in their own
        // space.
        rotate.rotation = rocket ? 60f : 90f;
        rotate.rocket = rocket;
        rotate.randomRotation = true;
        rotate.space = Space.Self;
        return Asset(decor);
    }

    // ---------------------------------------------------------------- scene 2: the stage

    static void BuildStage()
    {
        const string motionVectors = "Hidden/Post FX/Motion Vectors";
        // The shader is registered before MaterialFactory.Get asks for it by name.
        Host.RegisterShader(motionVectors);

        GameObject wheel = Obj("Wheel");
        wheel.AddComponent<Rigidbody>();
        wheel.AddComponent<MeshFilter>().mesh = new UnityEngine.Mesh();
        MeshRenderer renderer = wheel.AddComponent<MeshRenderer>();
        renderer.material = new MaterialFactory().Get(motionVectors);
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 50f;
        controller.motionVectorRenderer = renderer;

        GameObject lives = Obj("LiveSystem");
        lives.AddComponent<LiveSystemConfiguration>().LiveAdditionTime = 1;
        lives.AddComponent<LiveSystem>();

        GameObject canvas = Ui("Canvas", null);
        UI_LiveSystem readout = canvas.AddComponent<UI_LiveSystem>();
        // This readout uses legacy Text, which Game.TextOf also reads.
        readout.passedSecondsTxt = Txt("PassedSeconds", canvas.transform);
        readout.livesCountTxt = Txt("LivesCount", canvas.transform);
        readout.livesMaximumTxt = Txt("LivesMaximum", canvas.transform);
        readout.neededTimeToAddLiveTxt = Txt("NeededSeconds", canvas.transform);
        readout.currentTimeProgressToAddLive = Ui("Progress", canvas.transform).AddComponent<Image>();
        Btn("AddLife", canvas.transform, readout, "OnAddLife_ButtonClicked");
        Btn("RemoveLife", canvas.transform, readout, "OnRemoveLife_ButtonClicked");
        Btn("RemoveAllLives", canvas.transform, readout, "OnRemoveAllLives_ButtonClicked");

        GameObject meshObject = Obj("MeshReader");
        meshObject.AddComponent<MeshFilter>().mesh = new UnityEngine.Mesh();
        // Here Mesh is the game's own component, which is why the filter's mesh is written out as
        // UnityEngine.Mesh.
        meshObject.AddComponent<Mesh>();

        GameObject floating = Obj("Floating", null, 0, 2, 0);
        ItemAnimations animations = floating.AddComponent<ItemAnimations>();
        animations.pickedAnimations = new List<ItemAnimation>
        {
            new ItemAnimation { animation = Animations.MoveY, values = new List<float> { 0f, 1f }, time = 0.5f },
            new ItemAnimation { animation = Animations.ScaleX, values = new List<float> { 0f, 0.5f }, time = 0.5f }
        };
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Asset(GameObject root)
    {
        // Returns its argument, so callers can mark a template and return it in one expression.
        Host.MarkAsset(root);
        return root;
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false and the local position set afterwards, x, y and z are
        // relative to the parent, or are world coordinates when there is no parent.
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent, string text)
    {
        TextMeshProUGUI tmp = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    static Text Txt(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static GameObject Notice(string name, Transform parent, string text)
    {
        GameObject notice = Tmp(name, parent, text).gameObject;
        notice.AddComponent<PowerUpTxt>();
        notice.SetActive(false);
        return notice;
    }

    static Button Btn(string name, Transform parent, Object target = null, string method = null)
    {
        Button button = Ui(name, parent).AddComponent<Button>();
        // With no target, the button gets no listener at all; Game.Tap still finds it and runs a
        // frame.
        if (target != null)
            button.onClick.AddPersistentCall(target, method);
        return button;
    }

    static Toggle Tgl(string name, Transform parent, Object target, string method)
    {
        Toggle toggle = Ui(name, parent).AddComponent<Toggle>();
        toggle.onValueChanged.AddPersistentCall(target, method);
        return toggle;
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    static MCQQuestionInfo Mcq(string question, int right, params string[] answers)
    {
        return new MCQQuestionInfo { question = question, answers = new List<string>(answers), rightAnswerIndex = right };
    }

    static AudioClip Clip(string name, float seconds)
    {
        // The sample count is seconds × 44100, truncated: 0.3 s gives 13230 mono samples, created
        // with stream set to false.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
