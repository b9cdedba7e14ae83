/*
 * Plays the whole game from typed commands and checks both what it prints and the state held in
 * its static instances. Each test class derives from GameTest, whose constructor sends Console
 * output to a new StringWriter and launches the game. Play then feeds commands to Engine.Command
 * and returns only the text they added. Results come from printed lines ("show", "sound", "anim")
 * and from instances such as PLAYER.instance, MONSTERS.instance and Time.timeScale. The whole
 * process shares these, and Console.SetOut, so the assembly attribute turns off parallel test
 * runs.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh for each test and plays it from typed commands.
public abstract class GameTest {
    /// <summary>
    /// Holds everything printed since this test's constructor ran; Play slices it by length, so
    /// text is never returned twice.
    /// </summary>
    protected readonly StringWriter output = new StringWriter();

    protected GameTest() {
        System.Console.SetOut(output);
        GAME_Start.Launch();
    }

    // Runs typed commands and returns what they printed.
    protected string Play(params string[] lines) {
        // The length before the commands marks where their text starts; with 120 characters before
        // and 150 after, Play returns the last 30.
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines) Engine.Command(line);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// The 1.1 s lets the menu come up before the click, and the 8 s covers the intro, which the
    /// intro test shows ends between 0.5 and 7.9 s after the click.
    /// </summary>
    protected void NewGame() => Play("wait 1.1", "click NewGame", "wait 8");

    // Turns by yaw to a toy at the player's feet, takes it, turns back to the furnace and throws.
    protected string Burn(int yaw = 0) => Play($"look {yaw} -25", "press E", $"look {-yaw} 25", "press E", "wait 1");

    /// <summary>
    /// Read afresh on each use, because a restart replaces PLAYER.instance.
    /// </summary>
    protected static Vector3 PlayerAt => PLAYER.instance.playerTransform.position;
    /// <summary>
    /// Each monster is a child of the MONSTERS object, so the child count is the number alive.
    /// </summary>
    protected static int Monsters => MONSTERS.instance.transform.childCount;
}

// One test a job of ../shared/JOBS.md, through the start's own scenes.
public class JobTests : GameTest {
    [Fact]
    public void MainMenuAtStart() {
        // Escape on the main menu must not pause: the menu camera stays and timeScale remains 1.
        string shown = Play("wait 1.1", "press Escape", "show");
        Assert.Contains("camera MenuCamera", shown);
        Assert.DoesNotContain("camera Player", shown);
        Assert.Contains("cursor None visible True", shown);
        foreach (string label in new[] { "New game", "Options", "Quit", "English", "Deutsch" }) Assert.Contains($"text \"{label}\"", shown);
        Assert.False(PLAYER.instance.playerEnabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LanguageReachesMenuIntroAndHints() {
        Play("wait 1.1", "click Deutsch", "click Options");
        MENUS_MainAndPause menu = MENUS_MainAndPause.instance;
        Assert.Equal(new[] { "Start", "Optionen", "Ausfahrt", "Vollbildschirm", "Volumen", "Umschau Empfindlichkeit" },
            new[] { menu.newGame.text, menu.options.text, menu.quit.text, menu.fullscreen.text, menu.volume.text, menu.sensitivity.text });
        // The English button turns gray once German is chosen, marking it as not selected.
        Assert.Equal(Color.gray, menu.lang_en.GetComponent<UnityEngine.UI.Image>().color);
        Assert.Contains("Kopfhörern", Play("click NewGame", "wait 0.1", "show"));
        // Walking back with S brings up the first hint; W then returns to the spot Burn expects.
        Play("wait 8", "hold S 0.2");
        Assert.Equal("Wirf ein Spielzeug in den Ofen.", CANVAS_Player.instance.tutorialText.text);
        Play("hold W 0.2");
        Burn();
        Assert.Equal("Wirf ein Spielzeug um das Monster zu töten.", CANVAS_Player.instance.tutorialText.text);
    }

    [Fact]
    public void NewGamePlaysTheIntroThenBegins() {
        // At 0.5 s the intro camera and its text are showing; 7.4 s later the intro scene has
        // unloaded and play has begun.
        string intro = Play("wait 1.1", "click NewGame", "wait 0.5", "show");
        Assert.Contains("camera IntroCamera", intro);
        Assert.Contains("Please play with headphones in a dark room.", intro);
        Assert.False(PLAYER.instance.playerEnabled);
        Assert.False(PLAYER.instance.crosshair.activeSelf);
        string game = Play("wait 7.4", "show");
        Assert.False(SceneManager.GetSceneByName("CUTSCENE_Intro").isLoaded);
        Assert.Contains("camera Player/PlayerCamera", game);
        Assert.Contains("cursor Locked visible False", game);
        Assert.Contains("Canvas/ScoreText (0.00, 0.00, 0.00) text \"0/3\"", game);
        Assert.DoesNotContain("Canvas/Menu", game);
    }

    [Fact]
    public void EscapePausesAndResumes() {
        NewGame();
        Play("press Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Resume", MENUS_MainAndPause.instance.buttonText_resumeOrStart.text);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(PLAYER.instance.playerEnabled);
        Play("press Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.True(PLAYER.instance.playerEnabled);
        // While paused, the NewGame button reads "Resume", so clicking it resumes with time
        // running and the cursor locked.
        Play("press Escape", "click NewGame");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void OptionsSetVolumeSensitivityAndFullScreen() {
        Play("wait 1.1", "click Options", "slide Volume 0.3", "slide Sensitivity 2.5", "click Fullscreen");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(2.5f, PLAYER.instance.pController.lookSensitivityY);
        Assert.True(Screen.fullScreen);
        // After OK closes the panel its buttons are gone, so the engine no longer understands a
        // click on Fullscreen.
        Assert.Contains("not understood", Play("click OK", "click Fullscreen"));
        // The same check from the pause menu: after leaving options with the resume button and
        // pausing again, no OK button is showing.
        Play("click NewGame", "wait 8", "press Escape", "click Options", "click NewGame");
        Assert.Contains("not understood", Play("press Escape", "click OK"));
    }

    [Fact]
    public void QuitEndsTheRun() {
        // "show" would print a cursor line, so its absence proves the run stopped at Quit.
        Engine.Run(new StringReader("wait 1.1\nclick Quit\nshow\n"));
        Assert.True(Engine.quit);
        Assert.DoesNotContain("cursor", output.ToString());
    }

    [Fact]
    public void MovingLookingJumpingAndFalling() {
        NewGame();
        // Turning 180 makes W walk toward negative z, leaving x at 0.
        string steps = Play("look 180 0", "hold W 0.4");
        Assert.InRange(PlayerAt.z, -5.5f, -4);
        Assert.Equal(0, PlayerAt.x, 2);
        Assert.Contains("sound footstep", steps);
        // A pitch of 500 is held at a limit, which leaves forward.y at 0.98 instead of wrapping
        // round.
        Play("hold W 0.2", "look 0 500");
        Assert.Equal(0.98f, PLAYER.instance.cam.transform.forward.y, 2);
        Play("press Space", "wait 0.2");
        Assert.True(PlayerAt.y > 2);
        // Walking on for 3 s takes the player off the floor, and the fall ends on the game over
        // screen.
        Play("hold W 3", "wait 1");
        Assert.True(PLAYER.instance.gameOverScreen.activeSelf);
    }

    [Fact]
    public void ToysArePickedUpThrownAndReturned() {
        NewGame();
        // Looking straight ahead, E finds no toy; the toy is reached only after looking 25 degrees
        // down.
        string silent = Play("press E", "look 0 -25");
        Assert.Null(PLAYER.instance.heldToy);
        Play("press E");
        Assert.DoesNotContain("sound toy", silent);
        Toy toy = PLAYER.instance.heldToy;
        Assert.True(toy.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(PLAYER.instance.playerHand.position, toy.transform.position);
        // Facing back and 70 degrees up, the throw leaves the hand at 14 units per second.
        Play("look 180 70", "press E");
        Assert.Equal(14, toy.GetComponent<Rigidbody>().velocity.magnitude, 1);
        // Within 5 s the toy lands, plays its sound and is put back at its starting place near (0,
        // 0.25, 3).
        Assert.Contains("sound toy", Play("wait 5"));
        Assert.Equal(new Vector3(0, 0.25f, 3), toy.transform.position, new Near());
    }

    [Fact]
    public void FurnaceBurnsScoresAndSpawns() {
        NewGame();
        // One toy burnt scores 1 of 3, leaves two toys and brings the first monster.
        string burn = Burn();
        Assert.Equal("1/3", CANVAS_Player.instance.scoreText.text);
        Assert.Contains("anim ScoreText Score", burn);
        Assert.Contains("sound burn", burn);
        Assert.Equal(2, TOYS.instance.ToyCount());
        Assert.Equal(1, Monsters);
        Assert.Equal("Throw a toy to kill the monster.", CANVAS_Player.instance.tutorialText.text);
        // A second burn, with the toy taken 90 degrees to the side, brings a second monster a
        // second later and lifts the area limiter.
        Burn(90);
        Play("wait 1");
        Assert.True(Monsters == 2 && !MONSTERS_SPAWNERS.instance.areaLimiter);
    }

    [Fact]
    public void TutorialHintShowsOnce() {
        NewGame();
        string hint = Play("hold S 0.2");
        Assert.Contains("anim TutorialText MoveIn", hint);
        Assert.Equal("Throw a toy into the furnace.", CANVAS_Player.instance.tutorialText.text);
        Assert.Contains("anim TutorialText MoveOut", Play("wait 5"));
        // A second walk back does not bring the hint in again.
        Assert.DoesNotContain("MoveIn", Play("hold W 0.2", "hold S 0.2"));
    }

    [Fact]
    public void MonstersDrainHealthUntilTheGameRestarts() {
        NewGame();
        Burn();
        PLAYER first = PLAYER.instance;
        // A monster drains health gradually: after 4 s the harm screen is partly shown, after 8 s
        // the game is over, and after 12 s a new PLAYER instance has started from a score of 0.
        Play("wait 4");
        Assert.InRange(PLAYER.instance.harmScreen.color.a, 0.01f, 0.99f);
        Play("wait 4");
        Assert.True(first.gameOverScreen.activeSelf);
        Play("wait 4");
        Assert.NotSame(first, PLAYER.instance);
        Assert.True(PLAYER.instance.playerEnabled);
        Assert.Equal("0/3", CANVAS_Player.instance.scoreText.text);
    }

    [Fact]
    public void AThrownToyKillsAMonster() {
        NewGame();
        Burn();
        Transform monster = MONSTERS.instance.transform.GetChild(0);
        // With a toy in hand and the monster given 3 s to reach the player, harm has begun before
        // the throw.
        Play("look 90 -25", "press E", "look 0 25", "wait 3");
        Assert.True(PLAYER.instance.harmScreen.color.a > 0);
        string kill = Play("press E", "wait 0.5", "show");
        // Unity's bool conversion of a destroyed object is false, so this proves the monster was
        // destroyed.
        Assert.False(monster);
        Assert.Contains("Ghost", kill);
        Assert.False(MONSTERS_SPAWNERS.instance.areaLimiter);
        // The ghost that marks the kill is gone 4 s later, and the harm screen has cleared.
        Assert.DoesNotContain("Ghost", Play("wait 4", "show"));
        Assert.Equal(0, PLAYER.instance.harmScreen.color.a);
    }

    [Fact]
    public void WinningPlaysTheEndgameAndReturnsToTheMenu() {
        NewGame();
        Burn();
        Burn(90);
        // The third burn wins: no monsters remain, control stops and the endgame scene loads.
        string end = Burn(-90);
        Assert.Contains("anim ScoreText Score", end);
        Assert.Equal(0, Monsters);
        Assert.False(PLAYER.instance.playerEnabled);
        Assert.True(SceneManager.GetSceneByName("CUTSCENE_EndGame").isLoaded);
        string cutscene = Play("wait 12", "show");
        // Splitting on a name gives one more piece than its count, so 21 pieces mean 20 fires.
        Assert.Equal(20, cutscene.Split("/Fire ").Length - 1);
        Assert.Equal(4, cutscene.Split("Cutscene_Endgame/Board ").Length - 1);
        // 5.6 s later the cutscene has unloaded and the main menu is back.
        Assert.Contains("text \"New game\"", Play("wait 5.6", "show"));
        Assert.False(SceneManager.GetSceneByName("CUTSCENE_EndGame").isLoaded);
    }

    [Fact]
    public void AltKeysToggleHudAmbienceAndLimiter() {
        NewGame();
        Play("press LeftAlt+P", "press LeftAlt+O", "press LeftAlt+I");
        Assert.False(PLAYER.instance.crosshair.activeSelf || PLAYER.instance.scoreText.activeSelf);
        Assert.False(PLAYER.instance.girlSound.activeSelf || PLAYER.instance.bellSound.activeSelf);
        Assert.False(MONSTERS_SPAWNERS.instance.areaLimiter);
        Play("press LeftAlt+P", "press LeftAlt+O");
        Assert.True(PLAYER.instance.crosshair.activeSelf && PLAYER.instance.bellSound.activeSelf);
    }

    [Fact]
    public void AmbienceRingsKnocksAndBlinks() {
        int flashes = 0;
        bool lit = false;
        // 360 samples 0.1 s apart cover 36 s from launch. A flash counts only where the light goes
        // from off to on, so a light that stays on across several samples counts once.
        for (int i = 0; i < 360; i++) {
            bool on = Play("wait 0.1", "show").Contains("MorseCodeLight (0.00, 4.00, 12.00) light 1");
            if (on && !lit) flashes++;
            lit = on;
        }
        string shown = output.ToString();
        Assert.Contains("sound bell", shown);
        Assert.Contains("sound door", shown);
        // One pass of the string, then its pause: a flash for each of its 41 dots and dashes, none for its gaps.
        Assert.Equal(41, flashes);
    }

    /// <summary>
    /// Treats vectors less than 0.1 apart as equal. GetHashCode gives 0 for every vector, so nearly
    /// equal vectors never end up in different hash buckets.
    /// </summary>
    class Near : System.Collections.Generic.IEqualityComparer<Vector3> {
        public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < 0.1f;
        public int GetHashCode(Vector3 v) => 0;
    }
}

// The rules that the jobs rest on.
public class RuleTests : GameTest {
    /// <summary>
    /// After the commands, samples the player's height every 0.02 s for 1.5 s (75 samples) and
    /// returns the highest.
    /// </summary>
    float Peak(params string[] lines) {
        Play(lines);
        float top = 0;
        for (int i = 0; i < 75; i++) {
            Play("wait 0.02");
            top = System.Math.Max(top, PlayerAt.y);
        }
        return top;
    }

    [Fact]
    public void ShiftSlowsAltUSilencesAndACeilingEndsAJump() {
        NewGame();
        // With Shift held, half a second of walking covers less ground than 0.4 s without it.
        Play("look 180 0", "hold W+LeftShift 0.5");
        Assert.InRange(PlayerAt.z, -3.2f, -2.7f);
        Assert.DoesNotContain("sound footstep", Play("press LeftAlt+U", "hold W 0.5"));
        // A second press 0.3 s into the jump carries the player more than 1 higher than a single
        // jump.
        float once = Peak("press Space"), twice = Peak("press Space", "wait 0.3", "press Space");
        Assert.InRange(once, 3, 4);
        Assert.True(twice > once + 1);
        // The box's underside is at 3.5 and the controller is 2 tall, so its centre must stay
        // below 2.5, under the 3 to 4 of a free jump; 0.35 s after the jump the player is already
        // back below 1.5.
        GameObject ceiling = new GameObject("Ceiling");
        ceiling.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        ceiling.transform.position = new Vector3(0, 4, 0);
        Play("press Space", "wait 0.35");
        Assert.True(PlayerAt.y < 1.5f);
    }

    [Fact]
    public void AToyThatHitsAWallFirstKillsNoMonster() {
        NewGame();
        // The monster stands at z 4.5 with speed 0, so it stays in the toy's path.
        GameObject monster = Object.Instantiate(MONSTERS_SPAWNERS.instance.monsterPref, new Vector3(0, 1, 4.5f), Quaternion.identity, MONSTERS.instance.transform);
        monster.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0;
        GameObject wall = new GameObject("Wall");
        // The wall spans y 2.5 to 4.5 and z 4.5 to 5.5, so a throw 45 degrees up meets it above
        // the monster; the monster surviving shows that a toy which has already hit something
        // kills nothing.
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 2, 1);
        wall.transform.position = new Vector3(0, 3.5f, 5);
        Play("look 0 -25", "press E", "look 0 45");
        Toy toy = PLAYER.instance.heldToy;
        Play("press E", "wait 2");
        Assert.InRange(toy.transform.position.y, 2.2f, 2.4f);
        Assert.True(monster);
    }

    [Fact]
    public void StopSpawningEndsTheWaves() {
        NewGame();
        Burn();
        Burn(90);
        // After two burns a second monster would normally arrive within a second; once spawning is
        // stopped, the count stays at 1 after 2 s.
        MONSTERS_SPAWNERS.instance.StopSpawning();
        Play("wait 2");
        Assert.Equal(1, Monsters);
    }
}
