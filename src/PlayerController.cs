/*
 * First-person movement on a CharacterController. Update reads mouse look and keys, rotates the
 * camera and a yaw-only "compass" child, and turns input into world-space horizontal velocity plus
 * a vertical velocity. FixedUpdate applies jumps and moves the controller. A repeating Footsteps
 * call plays sounds through MANAGER_SOUND while PLAYER reports the player enabled and moving, and
 * falling below -30 kills the player.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// After Update this holds world-space horizontal velocity on x and z, not raw input.
    /// </summary>
    private Vector2 movementInputXY;
    private float playerYVelocity;
    /// <summary>
    /// True only between a ground jump and the use of the double jump.
    /// </summary>
    private bool onDoubleJump = false;

    private Vector2 camRot = new Vector2();
    public float lookSensitivityX = 1f;
    public float lookSensitivityY = 1f;

    public float movementSpeed = 12f;
    public float shiftSpeedMultiplier = 0.5f;
    public float fallSpeed = 80f;
    public float maxFallSpeed = 512f;
    public float jumpForce = 20f;
    public float doubleJumpForce = 20f;
    public bool doubleJump = true;
    public bool allowFootsteps = true;

    private Camera cam;
    private CharacterController cc;
    private Transform compass;

    bool jumpedLastUpdate;

    public AudioMixerGroup group;
    public AudioClip[] footstepSounds;

    // Start is called before the first frame update
    void Start() {
        cc = GetComponent<CharacterController>();
        cam = transform.GetComponentInChildren<Camera>();
        // The compass follows yaw only, so movement stays horizontal when looking up or down.
        compass = new GameObject().transform;
        compass.name = "compass";
        compass.transform.parent = transform;
        compass.transform.position = cam.transform.position;
        InvokeRepeating("Footsteps", 0f, 0.5f);
    }

    void Footsteps() {
        if (!PLAYER.instance.playerEnabled) {
            return;
        }
        if (!allowFootsteps) {
            return;
        }
        // The check uses the world-space velocity from Update, so a footstep plays at most every
        // 0.5 s, and only while moving.
        if (movementInputXY.magnitude > 0.1f) {
            int rand = Random.Range(0, footstepSounds.Length);
            MANAGER_SOUND.instance.SoundAtPoint(transform.position, footstepSounds[rand],0.7f,0f,group);
        }
    }

    // Update is called once per frame
    void Update() {

        camRot.x += Input.GetAxis("Mouse X") * lookSensitivityX;
        camRot.y += Input.GetAxis("Mouse Y") * lookSensitivityY;
        // Pitch is limited to ±80 degrees. It is negated because a positive x rotation tilts the
        // camera down.
        camRot.y = Mathf.Clamp(camRot.y, -80, 80);
        cam.transform.rotation = Quaternion.Euler(-camRot.y, camRot.x, 0);
        compass.rotation = Quaternion.Euler(0f, camRot.x, 0);

        movementInputXY = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        // A diagonal input of (1, 1) has length 1.41; clamping gives (0.71, 0.71), times 12 is
        // about 8.5 per axis, and 4.2 with Left Shift at a multiplier of 0.5.
        movementInputXY = Vector2.ClampMagnitude(movementInputXY, 1);
        movementInputXY = movementInputXY * movementSpeed;
        if (Input.GetKey(KeyCode.LeftShift)) {
            movementInputXY *= shiftSpeedMultiplier;
        }
        Vector3 newMovement = compass.transform.TransformDirection(new Vector3(movementInputXY.x, 0f, movementInputXY.y));
        movementInputXY.x = newMovement.x;
        movementInputXY.y = newMovement.z;

        // In the air, gravity adds 80 units/s² downward, capped at -512. On the ground a fixed -10
        // keeps a downward push on every move.
        if (!cc.isGrounded) {
            playerYVelocity -= fallSpeed * Time.deltaTime;
            if (playerYVelocity < -maxFallSpeed) {
                playerYVelocity = -maxFallSpeed;
            }
        } else {
            playerYVelocity = -10f;
        }

        // The press is latched for FixedUpdate, which may not run on the frame GetKeyDown is true.
        // A press made in the air stays latched and jumps on landing.
        if (Input.GetKeyDown(KeyCode.Space)) {
            jumpedLastUpdate = true;
        }
        if (!cc.isGrounded) {
            // The double jump works only in the air after a ground jump, and only once.
            if (Input.GetKeyDown(KeyCode.Space) && doubleJump && onDoubleJump) {
                onDoubleJump = false;
                playerYVelocity = doubleJumpForce;
            }
            // Hitting a ceiling cancels upward speed and uses up the double jump.
            if ((cc.collisionFlags & CollisionFlags.Above) != 0) {
                if (playerYVelocity > 0) {
                    playerYVelocity = -1;
                }
                onDoubleJump = false;
            }
        }

        if(Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.U)) { //accessbility - disable footstep sounds
            allowFootsteps = !allowFootsteps;
        }
    }

    void FixedUpdate() {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
        if (jumpedLastUpdate && cc.isGrounded) {
            playerYVelocity = jumpForce;
            onDoubleJump = true;
            jumpedLastUpdate = false;
        }
        cc.Move(new Vector3(movementInputXY.x, playerYVelocity, movementInputXY.y) * Time.deltaTime);
        // Falling out of the world below height -30 counts as death.
        if (transform.position.y < -30f) {
            PLAYER.instance.Die();
        }
    }
}
