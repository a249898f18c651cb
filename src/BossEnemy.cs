using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;


/// <summary>
/// Starts the boss fight once the score reaches 1000, drains player health while it lasts, and ends
/// it when health reaches 0.
/// </summary>
public class BossEnemy : MonoBehaviour
{
    private ScoreBord scoreBord;
    public Animator bossAnimator;
    public Animator projectile1Animator;
    public Animator projectile2Animator;
    public Animator projectile3Animator;
    public AudioSource mainMusic;
    public AudioSource soundEffects;
    public AudioSource bossMusic;
    public AudioClip bossLand;

    private bool bossSpawned = false;
    private Coroutine attackCoroutine;
    private bool audioPlayed = false;

    void Start()
    {
        // Every check in Update dereferences scoreBord, so a ScoreBord must exist in the scene
        // before this Start runs.
        scoreBord = FindObjectOfType<ScoreBord>();
        mainMusic.Play();
        bossMusic.Stop();
    }
 
    void Update()
    {
        //first begins the boss fight when score is over 1000.
        if (scoreBord.score >= 1000 && scoreBord.healthAmount > 0 && !bossSpawned)
        {
            bossSpawned = true;
            StartBossFight();
        }
        //if the boss fight is spawned then gradually decrease the health of the player.
        if (bossSpawned && scoreBord.healthAmount > 0f)
        {
            // Scaling by deltaTime makes healthDecrease a per-second rate that does not depend on
            // frame rate.
            scoreBord.TakeDamage(scoreBord.healthDecrease * Time.deltaTime);
        }
        //In the event the player health is 0 and boss fight spawned end boss fight.
        if (scoreBord.healthAmount <= 0 && bossSpawned)
        {
            // Resetting bossSpawned here means that if health later rises above 0 with the score
            // still at or above 1000, the fight starts again.
            EndBossFight();
        }
    }
    //Start the boss fight animation, details and attack timer.
    private void StartBossFight()
    {
        bossAnimator.SetTrigger("Start");
        scoreBord.healthBarAnimator.SetTrigger("Start");
        mainMusic.Stop();
        soundEffects.PlayOneShot(bossLand);
        bossMusic.Play();
        attackCoroutine = StartCoroutine(RandAttack());
    }
    //End the boss fight with animations and stops the music cleanly. Finally resets booleans
    private void EndBossFight()
    {
        scoreBord.healthBarAnimator.SetTrigger("End");
        bossAnimator.SetTrigger("End");
        bossMusic.Stop();
        mainMusic.Play();
        if (attackCoroutine != null)
        {
            StopCoroutine(attackCoroutine);
        }
        bossSpawned = false;
        audioPlayed = false;
    }
    //controls the random attack timer and trigger the animation for each seperate projectile attack
    private IEnumerator RandAttack()
    {
        // Checked only between attacks, so an attack already waiting can still fire after health
        // reaches 0 unless EndBossFight stops the coroutine first.
        while (scoreBord.healthAmount > 0f)
        {
            // The int overload of Random.Range excludes the maximum, so this picks 0, 1 or 2.
            int attacknum = Random.Range(0, 3);
            switch (attacknum)
            {
                case 0:
                    // Each attack uses a different wind-up delay before its trigger. Every attack
                    // then holds 1.5 s before the trigger is reset.
                    yield return new WaitForSeconds(1.3f);
                    projectile1Animator.SetTrigger("animstart1");
                    yield return new WaitForSeconds(1.5f);
                    projectile1Animator.ResetTrigger("animstart1");
                    break;
                case 1:
                    yield return new WaitForSeconds(0.3f);
                    projectile2Animator.SetTrigger("animstart2");
                    yield return new WaitForSeconds(1.5f);
                    projectile2Animator.ResetTrigger("animstart2");
                    break;
                case 2:
                    yield return new WaitForSeconds(1.8f);
                    projectile3Animator.SetTrigger("animstart3");
                    yield return new WaitForSeconds(1.5f);
                    projectile3Animator.ResetTrigger("animstart3");
                    break;
            }
        }
    }
}
