/*
 * Options panel whose children are shown and hidden together; it is hidden at Start and opened
 * from the menu. Its slider handlers apply the global volume, and look sensitivity through PLAYER.
 */
using UnityEngine;
using UnityEngine.UI;

public class OPTIONS : MonoBehaviour {
    public static OPTIONS instance;
    public Slider slider_vol;
    public Slider slider_sens;
    private void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start() {
        OptionsMenu(false);
    }

    public void VOLUME() {
        // AudioListener.volume scales all audio: 0 is silent and 1 is full.
        AudioListener.volume = slider_vol.value;
    }

    public void SENSITIVITY() {
        // One slider sets both look axes to the same value.
        PLAYER.instance.SetSensitivity(slider_sens.value);
    }

    public void OK() {
        OptionsMenu(false);
    }
    public void FULLSCREEN() {
        // Toggles the current state rather than setting a value.
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void OptionsMenu(bool state = true) {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(state);
        }
    }
}
