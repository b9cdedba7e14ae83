/*
 * The start. Unity would load the scenes; here their builders make the objects in code, wire their
 * fields, buttons and sliders, and the typed commands on standard input play the game. Art and
 * sound are blank placeholders: empty objects and silent clips.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code. Launch resets the engine, makes three templates under a hidden
/// Prefabs root, registers one builder per scene name and then loads Main, whose builder runs at
/// once. The other builders run only when a scene of that name is loaded, and they read the
/// templates from the static fields, so Launch must run before any of them. Each builder creates
/// objects, adds components and sets the references between them, then Main hands standard input to
/// the engine's command loop.
/// </summary>
public class GAME_Start {
    /// <summary>
    /// Set once per Launch. The sample scene hands monsterPrefab to the spawner, and the end
    /// cutscene gets firePrefab and boardPrefab.
    /// </summary>
    static GameObject monsterPrefab, firePrefab, boardPrefab;

    static void Main() {
        Launch();
        // Blocks and runs one command per input line until the input ends or Application.Quit sets
        // the quit flag.
        Engine.Run(Console.In);
    }

    // Registers the scenes, makes the prefabs and loads the first scene.
    public static void Launch() {
        // Clears the object and job lists, the scene registry and the global settings, and reseeds
        // Random with 1, so every Launch starts from the same state and the same commands replay
        // the same way.
        Engine.Reset();
        Transform prefabs = Make("Prefabs").transform;
        // Deactivating the root makes every template inactive in the hierarchy, so the frame loop
        // never wakes or updates them and show leaves them out. Instantiate copies a template's
        // own active flag, which stays true, so the clones come out active.
        prefabs.gameObject.SetActive(false);
        GameObject ghost = Make("Ghost", prefabs);
        ghost.AddComponent<EnemyGhost>();
        monsterPrefab = Make("Monster", prefabs);
        // Clone copies components field by field, so every monster made from this template keeps
        // this same ghost reference.
        monsterPrefab.AddComponent<Monster>().ghost = ghost;
        monsterPrefab.AddComponent<NavMeshAgent>();
        Box(monsterPrefab, 1, 2, 1);
        Make("Model", monsterPrefab.transform).AddComponent<Animator>();
        Make("Body", monsterPrefab.transform);
        firePrefab = Make("Fire", prefabs);
        firePrefab.AddComponent<Light>();
        boardPrefab = Make("Board", prefabs);
        boardPrefab.AddComponent<Rigidbody>();
        Box(boardPrefab, 3, 0.2f, 0.5f);

        // LoadScene below calls BuildMain before it returns. Main also becomes the active scene,
        // because no scene is active after Reset.
        Engine.Register("Main", BuildMain);
        Engine.Register("SampleScene", BuildSampleScene);
        Engine.Register("CUTSCENE_Intro", BuildIntro);
        Engine.Register("CUTSCENE_EndGame", BuildEndGame);
        SceneManager.LoadScene("Main", LoadSceneMode.Single);
    }

    static void BuildMain() {
        Make("MANAGER_Game").AddComponent<MANAGER_Game>();
        Make("MANAGER_SOUND").AddComponent<MANAGER_SOUND>();
    }

    static void BuildSampleScene() {
        // The box is 1 high and centred at y=-0.5, so the floor's top face lies at y=0 and it
        // spans 40 by 40.
        Box(Make("Floor", null, 0, -0.5f, 0), 40, 1, 40);
        // A wall 4 high and 40 long on the x=8 plane, between the spawn points at x=18 and the
        // toys near the origin. Only its reference is given to the spawner.
        GameObject limiter = Make("AreaLimiter", null, 8, 2, 0);
        Box(limiter, 1, 4, 40);
        Make("MONSTERS").AddComponent<MONSTERS>();
        MONSTERS_SPAWNERS spawners = Make("MONSTERS_SPAWNERS").AddComponent<MONSTERS_SPAWNERS>();
        spawners.areaLimiter = limiter;
        spawners.monsterPref = monsterPrefab;
        // Index i picks one entry from each array: Toy0 sits at (0, 0.25, 3), Toy1 at (3, 0.25, 0)
        // and Toy2 at (-3, 0.25, 0). The spawn points all sit at x=18, at z = 0, 10 and -10.
        float[] spawnZ = { 0, 10, -10 }, toyX = { 0, 3, -3 }, toyZ = { 3, 0, 0 };
        for (int i = 0; i < 3; i++) {
            Make("SpawnPoint" + i, spawners.transform, 18, 1, spawnZ[i]);
        }
        Transform toys = Make("TOYS").AddComponent<TOYS>().transform;
        for (int i = 0; i < 3; i++) {
            GameObject toy = Make("Toy" + i, toys, toyX[i], 0.25f, toyZ[i]);
            toy.AddComponent<Toy>().toySounds = new[] { Clip("toy") };
            toy.AddComponent<Rigidbody>();
            Box(toy, 0.5f, 0.5f, 0.5f);
        }
        Make("TOYRETURN", null, 0, 5, 3).AddComponent<TOYRETURN>();
        Transform furnace = Make("Furnace", null, 0, 0, 6).transform;
        // Both furnace triggers are 2x1x2 boxes, one stacked on the other: the fire box is centred
        // 0.5 up and covers y 0 to 1, the stop box is centred 1.5 up and covers y 1 to 2.
        GameObject stop = Make("Trigger_Furnace_StopCubes", furnace, 0, 1.5f, 0);
        stop.AddComponent<Trigger_Furnace_StopCubes>();
        Box(stop, 2, 1, 2, true);
        GameObject fire = Make("Trigger_Furnace_Fire", furnace, 0, 0.5f, 0);
        fire.AddComponent<Trigger_Furnace_Fire>().toyBurn = Clip("burn");
        Box(fire, 2, 1, 2, true);
        GameObject tutorial = Make("Trigger_Tutorial", null, 0, 1, -2.5f);
        tutorial.AddComponent<Trigger_Tutorial>();
        Box(tutorial, 4, 2, 1, true);
        // Sound returns the object it was given, so the AudioSource and the Bell share one object.
        GameObject bell = Sound(Make("Bell", null, -10, 5, 10), "bell");
        bell.AddComponent<Bell>();
        Doors doors = Make("Doors").AddComponent<Doors>();
        doors.doorSounds = new[] { Clip("door") };
        for (int i = 0; i < 3; i++) {
            // The door points lie at x=-15, with z = i*10-10, which gives -10, 0 and 10.
            Make("DoorPoint" + i, doors.transform, -15, 1, i * 10 - 10);
        }
        GameObject morse = Make("MorseCodeLight", null, 0, 4, 12);
        morse.AddComponent<Light>();
        morse.AddComponent<MorseCodeLight>();
        GameObject girl = Sound(Make("GirlSound", null, -5, 1, 15), "girl");

        GameObject player = Make("Player", null, 0, 1, 0);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.footstepSounds = new[] { Clip("footstep") };
        GameObject cam = Make("PlayerCamera", player.transform, 0, 0.5f, 0);
        cam.AddComponent<Camera>();
        AudioListener listener = cam.AddComponent<AudioListener>();
        // The menu camera and its listener start disabled, so at first the player camera is the
        // only enabled camera and the only one show lists.
        GameObject menuCam = Make("MenuCamera", null, 0, 5, -10);
        menuCam.AddComponent<Camera>().enabled = false;
        menuCam.AddComponent<AudioListener>().enabled = false;

        CANVAS_Player canvas = Make("Canvas").AddComponent<CANVAS_Player>();
        Transform ui = canvas.transform;
        canvas.scoreText = Label("ScoreText", ui, "");
        canvas.scoreTextAnim = canvas.scoreText.gameObject.AddComponent<Animator>();
        GameObject crosshair = Make("Crosshair", ui);
        crosshair.AddComponent<Image>();
        canvas.tutorialText = Label("TutorialText", ui, "");
        canvas.tutorialText.gameObject.AddComponent<Animator>();
        Image harm = Make("HarmScreen", ui).AddComponent<Image>();
        // Red with alpha 0, which is fully transparent; show prints this alpha.
        harm.color = new Color(1, 0, 0, 0);
        GameObject gameOver = Label("GameOverScreen", ui, "Game over").gameObject;
        gameOver.SetActive(false);
        // The menu is not in this list; it is stored separately as mainAndPauseUi.
        canvas.inGameUi = new[] { crosshair, canvas.scoreText.gameObject, canvas.tutorialText.gameObject, harm.gameObject };

        MENUS_MainAndPause menu = Make("Menu", ui).AddComponent<MENUS_MainAndPause>();
        canvas.mainAndPauseUi = menu.gameObject;
        // newGame and buttonText_resumeOrStart hold the same Text, so changing the caption through
        // either one changes the single label. The click command still finds the button by its
        // object name, NewGame.
        menu.newGame = menu.buttonText_resumeOrStart = AddButton("NewGame", menu.transform, menu.NewGameOrResume);
        menu.options = AddButton("Options", menu.transform, menu.Options);
        menu.quit = AddButton("Quit", menu.transform, menu.Quit);
        menu.lang_en = AddButton("English", menu.transform, menu.SetLanguage_English).GetComponent<Button>();
        menu.lang_de = AddButton("Deutsch", menu.transform, menu.SetLanguage_Deutsch).GetComponent<Button>();
        OPTIONS options = Make("OptionsMenu", menu.transform).AddComponent<OPTIONS>();
        // The Fullscreen button sits under OptionsMenu but is stored on the menu. The menu also
        // receives both slider labels through the out arguments.
        menu.fullscreen = AddButton("Fullscreen", options.transform, options.FULLSCREEN);
        options.slider_vol = AddSlider("Volume", options.transform, options.VOLUME, out menu.volume);
        options.slider_sens = AddSlider("Sensitivity", options.transform, options.SENSITIVITY, out menu.sensitivity);
        AddButton("OK", options.transform, options.OK);

        PLAYER p = Make("PLAYER").AddComponent<PLAYER>();
        p.playerTransform = player.transform;
        p.cam = cam.GetComponent<Camera>();
        p.pController = controller;
        p.mainMenuCam = menuCam.GetComponent<Camera>();
        p.playerAudioListener = listener;
        p.harmScreen = harm;
        p.gameOverScreen = gameOver;
        // With the three toys built above, this is 3.
        p.maxScore = toys.childCount;
        p.crosshair = crosshair;
        p.scoreText = canvas.scoreText.gameObject;
        p.girlSound = girl;
        p.bellSound = bell;
        // The hand is 1 unit ahead of the camera in the camera's local space, so it turns with the
        // camera.
        p.playerHand = Make("Hand", cam.transform, 0, 0, 1).transform;
    }

    static void BuildIntro() {
        Make("IntroCamera", null, 0, 1, -10).AddComponent<Camera>();
        Label("HeadphonesDarkRoom", null, "").gameObject.AddComponent<HeadphonesDarkRoom>();
    }

    static void BuildEndGame() {
        // The end scene is built around x=100, away from the sample scene's objects.
        Make("EndCamera", null, 100, 2, -10).AddComponent<Camera>();
        Cutscene_Endgame cutscene = Make("Cutscene_Endgame", null, 100, 0, 0).AddComponent<Cutscene_Endgame>();
        cutscene.firePrefab = firePrefab;
        cutscene.boardPrefab = boardPrefab;
        cutscene.boardSpawnpoint = Make("BoardSpawnpoint", cutscene.transform, 0, 10, 0).transform;
        cutscene.fireSpots = Make("FireSpots", cutscene.transform).transform;
        for (int i = 0; i < 20; i++) {
            // This is a 5 by 4 grid with spacing 2. For FireSpot7, x = 7%5*2 = 4 and z = 7/5*2 =
            // 2, because of integer division.
            Make("FireSpot" + i, cutscene.fireSpots, i % 5 * 2, 0, i / 5 * 2);
        }
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are relative to the parent, or world
    /// coordinates when there is no parent. The object joins the scene being built, or the active
    /// scene, or its parent's scene.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Leaves the collider solid unless trigger is true.
    /// </summary>
    static void Box(GameObject o, float x, float y, float z, bool trigger = false) {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
    }

    static AudioClip Clip(string name) {
        // One second of mono audio: 44100 samples at 44100 Hz gives a length of 1.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static GameObject Sound(GameObject o, string clip) {
        o.AddComponent<AudioSource>().clip = Clip(clip);
        return o;
    }

    static Text Label(string name, Transform parent, string text) {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The caption equals the object name, which is the name the click command looks up. The method
    /// returns the Text, not the Button, so callers that need the Button fetch it with
    /// GetComponent.
    /// </summary>
    static Text AddButton(string name, Transform parent, Action onClick) {
        Text label = Label(name, parent, name);
        label.gameObject.AddComponent<Image>();
        label.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        return label;
    }

    /// <summary>
    /// The slider starts at 1. Its listener discards the new value and calls onChange, which has to
    /// read the slider itself. The slider's label comes back through the out parameter.
    /// </summary>
    static Slider AddSlider(string name, Transform parent, Action onChange, out Text label) {
        label = Label(name, parent, name);
        Slider slider = label.gameObject.AddComponent<Slider>();
        slider.value = 1;
        slider.onValueChanged.AddListener(value => onChange());
        return slider;
    }
}
