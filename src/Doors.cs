/*
 * Plays a random door clip every few seconds at a randomly chosen child transform through
 * MANAGER_SOUND. The children serve only as sound positions.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Doors : MonoBehaviour {
    public AudioClip[] doorSounds;
    public AudioMixerGroup group;
    // Start is called before the first frame update
    void Start() {
        // The interval is drawn once, between 2 and 12 s, and the first sound comes at 5 s.
        InvokeRepeating("MakeSound",5f,Random.Range(2f,12f));
    }

    void MakeSound() {
        int rand = Random.Range(0, transform.childCount);
        Transform t = transform.GetChild(rand);

        int snd = Random.Range(0, doorSounds.Length);
        MANAGER_SOUND.instance.SoundAtPoint(t.position, doorSounds[snd],1f,0.9f,group);
    }
}
