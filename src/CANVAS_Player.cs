/*
 * Drives the player HUD canvas. A static instance, set in Awake, lets PLAYER, MANAGER_Game and
 * MENUS_MainAndPause reach it. Through it they refresh the score readout, show or hide the in-game
 * and menu panels, and slide timed tutorial text in and out with Animator triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CANVAS_Player : MonoBehaviour {
    public static CANVAS_Player instance;
    public Text scoreText;
    public Animator scoreTextAnim;
    public GameObject[] inGameUi;
    public GameObject mainAndPauseUi;
    public Text tutorialText;

    private void Awake() {
        instance = this;
    }

    public void UpdateScoreText() {
        // Shows score over maxScore: score 3 with maxScore 10 gives "3/10". The "Score" trigger
        // then plays the readout's animation.
        scoreText.text = PLAYER.instance.score.ToString() + "/" + PLAYER.instance.maxScore.ToString();
        scoreTextAnim.SetTrigger("Score");
    }

    /// <summary>
    /// Every object in inGameUi is switched together. Calling it with no argument shows the HUD.
    /// </summary>
    public void InGameUi(bool state = true) {
        for(int i = 0; i < inGameUi.Length; i++) {
            inGameUi[i].SetActive(state);
        }
    }

    public void MainAndPauseUI(bool state = true) {
        mainAndPauseUi.SetActive(state);
    }

    public void Tutorial(string content = "tutorial text here", float time = 5f) {
        tutorialText.text = content;
        tutorialText.GetComponent<Animator>().SetTrigger("MoveIn");
        // The text stays in for time seconds before CloseTutorial slides it out.
        Invoke("CloseTutorial", time);
    }

    void CloseTutorial() {
        tutorialText.GetComponent<Animator>().SetTrigger("MoveOut");
    }
}
