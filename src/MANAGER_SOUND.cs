/*
 * Plays one-shot sounds at a position. Each call spawns a temporary object with an AudioSource at
 * the point, plays the clip, and destroys the object once the clip length has passed.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MANAGER_SOUND : MonoBehaviour {
    public static MANAGER_SOUND instance;
    private void Awake() {
        instance = this;
    }

    public void SoundAtPoint(Vector3 point, AudioClip clip, float vol = 1f, float spatialBlend = 1f, AudioMixerGroup group = null) {
        GameObject clone = new GameObject();
        clone.transform.position = point;
        AudioSource source = clone.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = vol;
        // A spatialBlend of 1 is fully 3D; 0 plays flat, whatever the position.
        source.spatialBlend = spatialBlend;
        // A null group keeps the source's default output.
        if(group != null) {
            source.outputAudioMixerGroup = group;
        }
        source.Play();
        Destroy(clone, clip.length);
    }
}
