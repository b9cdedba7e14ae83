/*
 * Models a toy that the player can hold and throw. While held, its physics are switched off; on
 * release they come back and the toy is launched forward. GetThrown must be called beforehand so
 * the next collision can kill a monster. Each physics step checks whether the toy has fallen below
 * y -10 and, if so, sends it to the return point. Burning the toy scores and destroys it. Start
 * moves the toy under the shared toy container, so the container's child count includes it.
 */
using UnityEngine;

public class Toy : MonoBehaviour
{
    private Rigidbody rb;
    private BoxCollider bc;
    private Vector3 defaultLocalScale;
    public UnityEngine.Audio.AudioMixerGroup group;

    public bool beingThrown;
    /// <summary>
    /// The first collision in the toy's life plays no sound, but every later one does.
    /// </summary>
    bool first = true;

    public AudioClip[] toySounds;
    // Start is called before the first frame update
    void Start()
    {
        transform.SetParent(TOYS.instance.transform);
        rb = GetComponent<Rigidbody>();
        bc = GetComponent<BoxCollider>();
        defaultLocalScale = transform.localScale;
    }

    public void GetThrown()
    {
        beingThrown = true;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (beingThrown == true)
        {
            // The flag is cleared on the first contact after a throw. A toy that hits a wall
            // before reaching a monster no longer kills it.
            beingThrown = false;
            if(other.transform.GetComponent<Monster>())
            {
                other.transform.GetComponent<Monster>().Die();
            }
        }
        if (first == true)
        {
            first = false;
        }
        else 
        {
            int randomSound = UnityEngine.Random.Range(0, toySounds.Length);
            // The volume grows with impact speed: a hit at 5 units per second plays at 0.5.
            float soundVolume = other.relativeVelocity.magnitude * 0.1f;
            MANAGER_SOUND.instance.SoundAtPoint(transform.position, toySounds[randomSound], soundVolume, 0.9f, group);
        }
    }

    private void FixedUpdate()
    {
        if(transform.position.y < -10)
        {
            // This is checked every physics step, and the return moves the toy back above the
            // threshold.
            TOYRETURN.instance.ReturnToy(this);
        }
    }

    public void BurnInFurnace()
    {
        PLAYER.instance.GainScore();
        Destroy(gameObject);
    }

    public void StopMovement()
    {
        rb.velocity = Vector3.zero;
    }

    public void PickedUp(bool state = true, float throwForce = 0)
    {
        DisablePhysics(state);
        if (state == false)
        {
            // throwForce is used directly as the speed along the toy's facing. With the default of
            // 0, the toy just drops.
            rb.velocity = transform.forward * throwForce;
        }
    }

    public void ResetScale()
    {
        transform.localScale = defaultLocalScale;
    }

    void DisablePhysics(bool state = true)
    {
        rb.useGravity = !state;
        rb.isKinematic = state;
        bc.enabled = !state;
        // A held toy is kinematic, has its collider off and has all motion frozen. Releasing it
        // clears every constraint.
        if (state==true)
        {
            rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
        }
        else
          rb.constraints = RigidbodyConstraints.None;
    }
}
