/*
 * Runs the scene flow: main menu, intro cutscene, play, win cutscene, restart and quit to menu.
 * Gameplay lives in the additively loaded "SampleScene" and each cutscene in its own scene, all
 * switched through LoadScene. Unloading is asynchronous, so the steps are chained with Invoke
 * delays of about a second. inMainMenu tells MENUS_MainAndPause whether its button starts or
 * resumes, and isEnglish holds the shared language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MANAGER_Game : MonoBehaviour {
    public static MANAGER_Game instance;
    public bool inMainMenu = true;
    public bool isEnglish = true;

    private void Awake() {
        instance = this;
    }
    // Start is called before the first frame update
    void Start() {
        GoToMainMenu();
    }

    /// <summary>
    /// true locks and hides the cursor for mouse look; false frees it and shows it.
    /// </summary>
    public void CaptureCursor(bool state = true) {
        if (state) {
            Cursor.lockState = CursorLockMode.Locked;
        } else {
            Cursor.lockState = CursorLockMode.None;
        }
        Cursor.visible = !state;
    }

    void GoToMainMenu() {
        LoadScene("SampleScene", true);
        // Waits for the additive load and the active-scene switch before disabling the player and
        // showing the menu.
        Invoke("Finish", 1f);
    }

    void Finish() {
        PLAYER.instance.EnablePlayer(false);
        MENUS_MainAndPause.instance.Enable(true);
        inMainMenu = true;
    }

    /// <summary>
    /// Unloads and then reloads the gameplay scene so the level starts fresh. The menu appears
    /// about 2 s after the call.
    /// </summary>
    public void QuitToMenu() {
        LoadScene("SampleScene", false);
        Invoke("QuitToMenu_Finish", 1f);
    }

    void QuitToMenu_Finish() {
        inMainMenu = true;
        LoadScene("SampleScene", true);
        Invoke("QuitToMenu_Finish2", 1f);
    }

    void QuitToMenu_Finish2() {
        MENUS_MainAndPause.instance.Enable(true);
    }

    public void WinGame() {
        MONSTERS_SPAWNERS.instance.StopSpawning();
        PLAYER.instance.EnablePlayer(false);
        inMainMenu = true;
        Cutscene_EndGame();
        MONSTERS.instance.DestroyAllMonsters();
    }

    public void Cutscene_Intro() {
        // Hides the menu, makes sure gameplay is loaded and the player is disabled, then loads the
        // intro scene on top.
        MENUS_MainAndPause.instance.Enable(false);
        LoadScene("SampleScene");
        PLAYER.instance.EnablePlayer(false);
        LoadScene("CUTSCENE_Intro");
        // NewGameOrResume turns the HUD on right after calling this method. Hiding it 0.1 s later
        // keeps it hidden for the cutscene.
        Invoke("DisablePlayerUI", 0.1f);
        Invoke("Cutscene_Intro_Finish", 7.8f); //after playing cutscene
    }

    void Cutscene_Intro_Finish() {
        LoadScene("CUTSCENE_Intro", false);
        BeginGame();
    }

    void Cutscene_EndGame() {
        LoadScene("CUTSCENE_EndGame");
        PLAYER.instance.EnablePlayer(false);
        DisablePlayerUI();
        MONSTERS.instance.DestroyAllMonsters();
        Invoke("Cutscene_EndGame_Finish", 15f); //after playing cutscene
    }

    void Cutscene_EndGame_Finish() {
        LoadScene("SampleScene", false);
        LoadScene("CUTSCENE_EndGame", false);
        // By now SampleScene is already unloaded, so QuitToMenu's unload step is skipped. It then
        // reloads the scene and shows the menu.
        Invoke("QuitToMenu", 1f);
    }

    void DisablePlayerUI() {
        CANVAS_Player.instance.InGameUi(false);
    }

    void BeginGame() {
        PLAYER.instance.EnablePlayer(true);
        PLAYER.instance.ResetScore();
        // Ends with the HUD shown and the menu panel hidden, so play can start.
        instance.CaptureCursor(true);
        CANVAS_Player.instance.InGameUi();
        CANVAS_Player.instance.MainAndPauseUI(false);
    }

    public void RestartGame() {
        LoadScene("SampleScene", false);
        Invoke("RestartGame_Finish", 1f); //after the unload, which is async
    }

    void RestartGame_Finish() {
        // Reloads the level and waits 1 s, the same delay SetSampleAsMain uses, before enabling
        // the player.
        LoadScene("SampleScene", true, true);
        Invoke("BeginGame", 1f);
    }

    /// <summary>
    /// An empty name is ignored. With state true the scene loads additively only when it is not
    /// already loaded; with false an async unload starts only when it is loaded. Loading
    /// SampleScene also schedules it to become the active scene 1 s later, so objects created
    /// without a parent go there.
    /// </summary>
    void LoadScene(string name = "", bool state = true, bool setAsActive = false) {
        if(name == string.Empty) {
            return;
        }
        if (state) {
            if(!SceneManager.GetSceneByName(name).isLoaded) { //check if already loaded, otherwise game freezes
                SceneManager.LoadScene(name, LoadSceneMode.Additive);
            }
        } else {
            if (SceneManager.GetSceneByName(name).isLoaded) { //check if loaded, otherwise game freezes
                SceneManager.UnloadSceneAsync(name);
            }
        }
        if(name == "SampleScene" && state) {
            Invoke("SetSampleAsMain", 1f);
        }
    }

    void SetSampleAsMain() {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("SampleScene"));
    }


}
