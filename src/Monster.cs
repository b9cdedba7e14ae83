/*
 * A monster that chases the player across the NavMesh and tells PLAYER when it comes within 5
 * units, which drives the health drain. On death it withdraws that report, notifies PLAYER and
 * leaves a rising ghost behind.
 */
using UnityEngine;
using UnityEngine.AI;

public class Monster : MonoBehaviour {
    private Transform player;
    private NavMeshAgent agent;
    private bool attackingPlayer;
    public GameObject ghost;

    // Start is called before the first frame update
    void Start() {
        player = PLAYER.instance.playerTransform;
        agent = GetComponent<NavMeshAgent>();
        // A random animation offset keeps monsters out of step with each other.
        GetComponentInChildren<Animator>().SetFloat("offset",Random.Range(0f,1f));
        // Needs at least two children. Half the time child 1 is mirrored along z, and it is always
        // scaled by 0.9 to 1.2.
        int flipRand = Random.Range(0, 2);
        bool flipZOrNot = flipRand == 0;
        Vector3 newScale = transform.GetChild(1).transform.localScale;
        float val = 1;
        if (flipZOrNot) {
            val = -1;
        }
        transform.GetChild(1).transform.localScale = new Vector3(newScale.x, newScale.y, newScale.z * val) * Random.Range(0.9f, 1.2f);
    }

    void FixedUpdate() {
        agent.SetDestination(player.position);
        // attackingPlayer makes each monster add at most one to PLAYER's nearby count and take it
        // away once when it leaves.
        if(Vector3.Magnitude(transform.position - player.position ) < 5f) {
            if (!attackingPlayer) {
                attackingPlayer = true;
                PLAYER.instance.EnemyAttacking(true);
            }
        }else if(attackingPlayer) {
            attackingPlayer = false;
            PLAYER.instance.EnemyAttacking(false);
        }
    }

    public void Die() {
        // Without this, a monster killed while close would leave the nearby count raised, and
        // health would keep draining.
        if (attackingPlayer) {
            attackingPlayer = false;
            PLAYER.instance.EnemyAttacking(false);
        }
        PLAYER.instance.MonsterKilled();
        Instantiate(ghost, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
