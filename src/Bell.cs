using UnityEngine;

public class Bell : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        InvokeRepeating("SoundBell", Random.Range(5f, 20f), Random.Range(15f, 100f));
    }

    private void SoundBell() {
        GetComponent<AudioSource>().volume = Random.Range(0.8f, 0.5f);
        GetComponent<AudioSource>().Play();
    }
}
