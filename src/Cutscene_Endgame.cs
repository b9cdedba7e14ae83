/*
 * Builds the end-game cutscene. From 3 s on, one fire is placed every 0.5 s at each child of
 * fireSpots in child order. Boards are dropped near boardSpawnpoint at four fixed times.
 */
using UnityEngine;

public class Cutscene_Endgame : MonoBehaviour {
    public GameObject firePrefab;
    public GameObject boardPrefab;
    public Transform boardSpawnpoint;
    int currentChild = 0;
    public Transform fireSpots;
    // Start is called before the first frame update
    void Start() {
        // With 10 fire spots, fires appear from 3 s to 3 + 9 × 0.5 = 7.5 s. After that CreateFire
        // cancels its own repetition.
        InvokeRepeating("CreateFire", 3f, 0.5f);
        Invoke("SpawnBoard", 5f);
        Invoke("SpawnBoard", 9f);
        Invoke("SpawnBoard", 10.6f);
        Invoke("SpawnBoard", 12f);
    }

    void SpawnBoard() {
        GameObject clone = Instantiate(boardPrefab, boardSpawnpoint.transform.position, Quaternion.identity);
        // Each board gets a random tilt and up to 5 units of horizontal offset, so the four boards
        // land scattered. They are parented under this object.
        clone.transform.Rotate(Random.Range(-15f, 30f), Random.Range(-30f, 30f), 0);
        clone.transform.position += new Vector3(Random.Range(-5f, 5f), 0f, Random.Range(-5f, 5f));
        clone.transform.SetParent(this.transform);
    }

    void CreateFire() {
        GameObject clone = Instantiate(firePrefab);
        clone.transform.SetParent(fireSpots.GetChild(currentChild));
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localScale = Vector3.one * Random.Range(1.5f, 3f);
        currentChild++;
        // Repetition stops once the last child has a fire, so currentChild never indexes past
        // childCount.
        if(currentChild == fireSpots.childCount) {
            CancelInvoke("CreateFire");
        }
    }
}
