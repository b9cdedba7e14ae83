/*
 * Central player state, reached through a static instance: health, score, held toy, pause, and
 * which camera and audio listener are active. Monsters report when they are close through
 * EnemyAttacking. Update turns that count into health drain or regeneration and a red harm
 * overlay, and at zero health Die shows game over and asks MANAGER_Game to restart. GainScore
 * reaching maxScore triggers the win, the first MonsterKilled starts the spawners, and Inputs
 * handles toys, pausing and Left Alt shortcuts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLAYER : MonoBehaviour {
    public static PLAYER instance;
    float health = 100f;
    public Transform playerTransform;
    public Camera cam;
    public PlayerController pController;
    public Camera mainMenuCam;
    bool invincible = false;
    public AudioListener playerAudioListener;
    public bool playerEnabled = false;

    bool hasKilledFirstMonster;
    public Image harmScreen;
    int enemiesNearby;
    bool isDead;

    public GameObject gameOverScreen;

    public int score;
    public int maxScore;

    public GameObject crosshair;
    public GameObject scoreText;
    public GameObject girlSound;
    public GameObject bellSound;
    bool hudactive = true;
    bool ambianceActive = true;


    bool isPaused = false;

    public Transform playerHand;
    /// <summary>
    /// Null when nothing is held. PickUpToy and DropToy keep it in step with the toy's parent.
    /// </summary>
    [HideInInspector] public Toy heldToy = null;

    private void Awake() {
        instance = this;
    }

    public void SetSensitivity(float val) {
        pController.lookSensitivityX = val;
        pController.lookSensitivityY = val;
    }

    public void MainMenuState(bool state = true) {
        mainMenuCam.enabled = state;
        mainMenuCam.GetComponent<AudioListener>().enabled = state;
        if (state) {
            cam.enabled = false;
            cam.GetComponent<AudioListener>().enabled = false;
        }
    }

    public void EnablePlayer(bool state = true) {
        cam.enabled = state;
        playerTransform.GetComponent<PlayerController>().enabled = state;
        // A disabled player is invincible, so health stays put during menus and cutscenes.
        // Disabling also frees the cursor.
        invincible = !state;
        playerAudioListener.enabled = state;
        MANAGER_Game.instance.CaptureCursor(state);
        playerEnabled = state;
    }

    // Start is called before the first frame update
    void Start() {
        CANVAS_Player.instance.UpdateScoreText();
    }

    public void MonsterKilled() {
        // Only the first kill starts the spawners; later kills change nothing here.
        if (hasKilledFirstMonster) {
            return;
        }
        hasKilledFirstMonster = true;
        MONSTERS_SPAWNERS.instance.Begin();
    }

    //Called in the 'Monster' Script when monster is close:
    public void EnemyAttacking(bool state) {
        // Counts the monsters within 5 units. Each Monster pairs every true with a later false.
        if (state) {
            enemiesNearby++;
        } else {
            enemiesNearby--;
        }
    }

    public void Die() {
        // Guards so the game over screen and the restart are set up only once.
        if (isDead) {
            return;
        }
        isDead = true;
        gameOverScreen.SetActive(true);
        // RestartGame runs on the manager 3 s later, unloading and reloading the level.
        MANAGER_Game.instance.Invoke("RestartGame", 3f);
    }

    // Update is called once per frame
    void Update() {
        Inputs();
        if (!invincible) {
            if (health > 0 && !isDead) {
                // Health regenerates 25 per second with no monsters close and drains 40 per second
                // with any number close. From full, death comes after 100 / 40 = 2.5 s; from 50,
                // full recovery takes 2 s.
                if (enemiesNearby <= 0) {
                    health += 25f * Time.deltaTime;
                } else {
                    health -= 40f * Time.deltaTime;
                }
                if (health > 100) {
                    health = 100;
                }
                // Overlay alpha is 1 - health / 100, so 60 health gives 0.4.
                harmScreen.color = new Color(harmScreen.color.r, harmScreen.color.g, harmScreen.color.b, 1 - (health / 100f));
            } else {
                // Once health reaches 0 or below, this runs every frame; Die's guard keeps it
                // one-shot.
                Die();
            }
        }
    }

    public void GainScore() {
        score++;
        CANVAS_Player.instance.UpdateScoreText();
        // Equality fires the win exactly once, as score reaches maxScore.
        if (score == maxScore) {
            MANAGER_Game.instance.WinGame();
        }
    }

    public void ResetScore() {
        score = 0;
        CANVAS_Player.instance.UpdateScoreText();
    }

    void Inputs() {
        // E or either mouse button throws the held toy with force 14. Otherwise it picks up a Toy
        // hit by the camera ray within 8 units.
        if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
            if (heldToy) {
                DropToy(14f);
            } else {
                Ray ray = new Ray(cam.transform.position, cam.transform.forward);
                RaycastHit hit;
                if (Physics.Raycast(ray,out hit, 8f)) {
                    if (hit.transform.GetComponent<Toy>()) {
                        if (heldToy != null) {
                            return;
                        }
                        hit.transform.GetComponent<Toy>().PickedUp(true, 0f);
                        PickUpToy(hit.transform.GetComponent<Toy>());
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            Pause(!isPaused);
        }

        if(Input.GetKey(KeyCode.LeftAlt)) {
            if (Input.GetKeyDown(KeyCode.P)) {
                HUDToggle();
            }
            if (Input.GetKeyDown(KeyCode.O)) {
                AMBToggle();
            }
            if (Input.GetKeyDown(KeyCode.I)) {
                MONSTERS_SPAWNERS.instance.BreakAreaLimiter();
            }
        }
    }

    public void HUDToggle() {
        hudactive = !hudactive;
        crosshair.SetActive(hudactive);
        scoreText.SetActive(hudactive);
    }

    public void AMBToggle() {
        ambianceActive = !ambianceActive;
        girlSound.SetActive(ambianceActive);
        bellSound.SetActive(ambianceActive);
    }

    public void Pause(bool state = true) {
        // Pausing is refused while the player is disabled, as in menus and cutscenes, so Escape
        // does nothing there. Unpausing is always allowed.
        if (state && !playerEnabled) {
            return;
        }
        isPaused = state;

        if (isPaused) {
            // A time scale of 0 freezes physics and Invoke timers, but Update still runs, so
            // Escape can unpause.
            Time.timeScale = 0;
            MENUS_MainAndPause.instance.Enable();
        } else {
            Time.timeScale = 1;
            MENUS_MainAndPause.instance.Enable(false);
        }
        // Pausing disables the player and frees the cursor; unpausing re-enables both and closes
        // any open options panel.
        EnablePlayer(!state);
        if (!isPaused) {
            OPTIONS.instance.OptionsMenu(false);
        }
    }

    void DropToy(float throwForce = 1f) {
        heldToy.PickedUp(false, throwForce);
        // The toy goes back under the TOYS container at its normal scale before it is thrown.
        heldToy.transform.SetParent(TOYS.instance.transform);
        heldToy.ResetScale();
        heldToy.GetThrown();
        heldToy = null;
    }

    void PickUpToy(Toy t) {
        // Parents the toy to the hand and snaps it to the hand's origin and rotation.
        t.transform.SetParent(playerHand);
        t.transform.localPosition = Vector3.zero;
        t.transform.localScale = Vector3.one;
        t.transform.rotation = playerHand.rotation;
        heldToy = t;
    }
}
