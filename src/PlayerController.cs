/*
 * Drives the runner: Update reads jump and slide input and passes grounded and sliding flags to
 * the animator, and FixedUpdate sets the horizontal velocity to currentRunSpeed on every physics
 * step. Each trigger contact starts a coroutine that changes currentRunSpeed by a fixed amount and
 * undoes it later, so overlapping effects add up and then cancel out. While the shield flag is
 * set, every trigger is ignored, and the dead flag stops input and movement until the game over
 * scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {
    private float jumpForce = 12f;
    private float downForce = 2f;

    public float currentRunSpeed = 8f;
    private int timesCollided;

    private bool isGrounded;
    private bool isSliding;
    private bool isDead;
    private bool shieldGrabbed;

    private Animator playerAnimator;
    private Rigidbody2D rigidBody;
    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip shieldGrab;
    [SerializeField] private AudioClip jumpSound;


    private void Start() {
        rigidBody = GetComponent<Rigidbody2D>();
        playerAnimator = GetComponent<Animator>();
        StartCoroutine(IncreaseSpeedOverTime());
        // Loads the saved collision count so it keeps growing across runs; when nothing is stored,
        // the field's current value of zero is used.
        timesCollided = PlayerPrefs.GetInt("timesCollided", timesCollided);
    }


    private void Update() {
        if (isDead) return;

        // The player counts as grounded when any collider on groundLayer lies within 0.2 units of
        // groundCheck, and jumps are allowed only in that state.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.2f, groundLayer);

        if (Input.GetButtonDown("Jump") && isGrounded) {
            if (isSliding) {
                isSliding = false;
            }
            rigidBody.velocity = new Vector2(rigidBody.velocity.x, jumpForce);
            audioSource.PlayOneShot(jumpSound);
        }

        // Releasing Jump while still rising keeps a tenth of the upward speed, so a jump rising at
        // 12 drops to 1.2 and a quick tap gives a short hop.
        if (Input.GetButtonUp("Jump") && rigidBody.velocity.y > 0) {
            rigidBody.velocity = new Vector2(rigidBody.velocity.x, rigidBody.velocity.y * 0.1f);
        }

        if (Input.GetButtonDown("Slide") && !isSliding) {
            isSliding = true;
        }

        if (Input.GetButtonUp("Slide")) {
            isSliding = false;
        }

        if (Input.GetButton("Slide") && !isGrounded) {
            rigidBody.velocity = new Vector2(rigidBody.velocity.x, rigidBody.velocity.y - downForce);
        }

        playerAnimator.SetBool("IsGrounded", isGrounded);
        playerAnimator.SetBool("Sliding", isSliding);
    }

    private void FixedUpdate() {
        if (!isDead) {
            rigidBody.velocity = new Vector2(currentRunSpeed, rigidBody.velocity.y);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (shieldGrabbed) {
            return; // Ignore collisions when shield is grabbed
        }

        // Only obstacles add to the saved collision count, while spikes slow the player the same
        // way without counting.
        switch (collision.tag) {
            case "Obstacle":
                timesCollided++;
                PlayerPrefs.SetInt("timesCollided", timesCollided);
                PlayerPrefs.Save();
                StartCoroutine(SlowDownForASecond());
                break;
            case "Shield":
                Destroy(collision.gameObject);
                StartCoroutine(OnShieldGet());
                break;
            case "Enemy":
                StartCoroutine(PlayerDied());
                break;
            case "Spike":
                StartCoroutine(SlowDownForASecond());
                break;
            default:
             break;
        }
    }


    private IEnumerator OnShieldGet() {
        shieldGrabbed = true;
        currentRunSpeed += 2f;
        audioSource.PlayOneShot(shieldGrab);
        yield return new WaitForSeconds(8f);
        currentRunSpeed -= 2f;
        shieldGrabbed = false;
    }


    private IEnumerator PlayerDied() {
        isDead = true;
        currentRunSpeed = 0f;
        rigidBody.velocity = Vector2.zero;
        playerAnimator.SetTrigger("Died");
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("GameOverMenu");
    }

    private IEnumerator SlowDownForASecond() {
        currentRunSpeed -= 4f;
        yield return new WaitForSeconds(1.2f);
        currentRunSpeed += 4f;
    }

    private IEnumerator IncreaseSpeedOverTime() {
        // The cap is checked before each 50 second wait, so from 8 with no other effects the speed
        // rises to 10, 12, 14 and 16 over 200 seconds, and then the loop ends.
        while (!isDead && currentRunSpeed < 16f) {
            yield return new WaitForSeconds(50f);
            currentRunSpeed += 2f;
        }
    }
}
