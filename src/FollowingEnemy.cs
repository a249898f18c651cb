using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//bad enemy being followed, speed increases over time and based on how close the player is.
public class FollowingEnemy : MonoBehaviour
{
    /// <summary>
    /// Base speed. Update overrides it by distance: 7 at 3 or less, 18 at 9 or more, 8 from 5 up to
    /// 9. Between 3 and 5 the last value is kept.
    /// </summary>
    private float currentRunSpeed = 8f;
    // Added on top of the distance speed by IncreaseSpeedOverTime.
    private float speedIncrease = 0f;
    private bool playerHit = false;
    private Rigidbody2D rb;

    public string playerTag = "Player";
    public string enemyTag = "Enemy";

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(IncreaseSpeedOverTime());
    }

    void Update()
    {
        //find if player is close to move speed
        if (!playerHit)
        {
            // Both objects are looked up by tag each frame, and only the first match is used if
            // several share a tag.
            GameObject player = GameObject.FindGameObjectWithTag(playerTag);
            GameObject enemy = GameObject.FindGameObjectWithTag(enemyTag);
            if (player != null && enemy != null)
            {
                float distance = Vector3.Distance(player.transform.position, enemy.transform.position);

                if (distance <= 3f)
                {
                    currentRunSpeed = 7f;
                }
                else if (distance >= 9f)
                {
                    currentRunSpeed = 18f;
                }
                else if (distance >= 5f)
                {
                    currentRunSpeed = 8f;
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == playerTag)
        {
            // Once the player is hit, playerHit stops both Update and FixedUpdate from touching
            // the speed again.
            currentRunSpeed = 0;
            playerHit = true;
            rb.velocity = Vector2.zero;
        }
    }

    void FixedUpdate()
    {
        if (!playerHit)
        {
            // Only the x velocity is driven, so y keeps its physics-controlled value such as
            // gravity.
            rb.velocity = new Vector2(currentRunSpeed + speedIncrease, rb.velocity.y);
        }
    }

    private IEnumerator IncreaseSpeedOverTime()
    {
        // Adds 2 every 50 s until 8 has been added, as the player's own speed rises from 8 to 16.
        while (speedIncrease < 8f)
        {
            yield return new WaitForSeconds(50f);
            speedIncrease += 2f;
        }
    }
}
