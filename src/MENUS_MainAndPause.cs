/*
 * Main and pause menu controller, reached through its static instance. Enable switches the whole
 * view between menu and play: menu camera, HUD, cursor capture and this object's children. Because
 * the start/resume button reads MANAGER_Game.inMainMenu, NewGameOrResume either launches the intro
 * cutscene or unpauses PLAYER. The language buttons set english, and UpdateLanguage pushes it to
 * MANAGER_Game and rewrites the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MENUS_MainAndPause : MonoBehaviour {
    public static MENUS_MainAndPause instance;
    public Text buttonText_resumeOrStart;
    public Button lang_en;
    public Button lang_de;
    public Text newGame;
    public Text options;
    public Text quit;
    public Text fullscreen;
    public Text volume;
    public Text sensitivity;
    public bool english = true;

    private void Awake() {
        instance = this;
    }

    private void Start() {
        UpdateLanguage();
    }

    public void Enable(bool state = true) {
        // With state true the menu camera and listener take over; with false the gameplay camera
        // is left to EnablePlayer.
        PLAYER.instance.MainMenuState(state);
        CANVAS_Player.instance.InGameUi(!state);
        CANVAS_Player.instance.MainAndPauseUI(state);
        MANAGER_Game.instance.CaptureCursor(!state);
        // The children are the menu widgets, switched together with the panel on CANVAS_Player.
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(state);
        }
        bool gameJustStarted = MANAGER_Game.instance.inMainMenu; //Inverted, since the function is called before any of these values are set
        if (gameJustStarted) {
            buttonText_resumeOrStart.text = "New game";
        } else {
            buttonText_resumeOrStart.text = "Resume";
        }
        // This only copies the flag; the labels change only when UpdateLanguage runs.
        english = MANAGER_Game.instance.isEnglish;
    }

    public void NewGameOrResume() {
        // In the main menu this starts the intro and leaves menu state. Clearing inMainMenu
        // afterwards makes the next Enable label the button "Resume".
        if (MANAGER_Game.instance.inMainMenu) {
            MANAGER_Game.instance.Cutscene_Intro();
            PLAYER.instance.MainMenuState(false);
            CANVAS_Player.instance.InGameUi();
            CANVAS_Player.instance.MainAndPauseUI(false);
            MANAGER_Game.instance.inMainMenu = false;
        } else {
            // Pause(false) restores the time scale, hides this menu, closes options and re-enables
            // the player.
            PLAYER.instance.Pause(false);
        }
    }

    public void Options() {
        OPTIONS.instance.OptionsMenu();
    }

    public void Quit() {
        Application.Quit();
    }

    public void SetLanguage_English() {
        english = true;
        UpdateLanguage();
    }
    public void SetLanguage_Deutsch() {
        english = false;
        UpdateLanguage();
    }

    public void UpdateLanguage() {
        // Written first so anything reading MANAGER_Game.isEnglish later sees the current choice.
        MANAGER_Game.instance.isEnglish = english; //settings update language before english bool set..
        // Besides swapping the label texts, the selected language button turns white and the other
        // one gray.
        if (english) {
            lang_en.GetComponent<Image>().color = Color.white;
            lang_de.GetComponent<Image>().color = Color.gray;
            newGame.text = "New game";
            options.text = "Options";
            quit.text = "Quit";
            fullscreen.text = "Fullscreen";
            volume.text = "Volume";
            sensitivity.text = "Look Sensitivity";
        } else {
            lang_en.GetComponent<Image>().color = Color.gray;
            lang_de.GetComponent<Image>().color = Color.white;
            newGame.text = "Start";
            options.text = "Optionen";
            quit.text = "Ausfahrt";
            fullscreen.text = "Vollbildschirm";
            volume.text = "Volumen";
            sensitivity.text = "Umschau Empfindlichkeit";
        }
    }
}
