/*
 * Container for spawned monsters; DestroyAllMonsters removes every child. Destroy is deferred to
 * the end of the frame, so childCount stays stable during the loop.
 */
using UnityEngine;

public class MONSTERS : MonoBehaviour {
    public static MONSTERS instance;
    private void Awake() {
        instance = this;
    }

    public void DestroyAllMonsters() {
        for(int i = 0; i <transform.childCount; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
