/*
 * A ghost left behind by a dying Monster. It keeps facing the player while rising ever faster, and
 * removes itself above height 30.
 */
using UnityEngine;

public class EnemyGhost : MonoBehaviour {
    Transform player;
    float speed;
    // Start is called before the first frame update
    void Start() {
        player = PLAYER.instance.playerTransform;
    }

    void FixedUpdate() {
        transform.LookAt(player.position);
        // speed grows by 0.5 per second, so after 2 s the ghost rises 10 units per second.
        speed += Time.deltaTime * 0.5f;
        transform.position += Vector3.up * Time.deltaTime * 10f * speed;
        if(transform.position.y > 30f) {
            Destroy(this.gameObject);
        }
    }
}
