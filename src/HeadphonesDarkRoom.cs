/*
 * Fills its Text with advice to play with headphones in the dark, in English or German. The
 * language is chosen once at Start from MANAGER_Game.isEnglish.
 */
using UnityEngine;

public class HeadphonesDarkRoom : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        if (MANAGER_Game.instance.isEnglish) {
            GetComponent<UnityEngine.UI.Text>().text = "Please play with headphones in a dark room.";
        } else {
            GetComponent<UnityEngine.UI.Text>().text = "Es wird empfohlen, mit Kopfhörern in einem dunklen Raum zu spielen.";
        }
    }
}
