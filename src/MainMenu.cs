/*
 * Drives the main menu. It keeps the stored coin balance, charges one coin to start a run, and
 * plays a sound before loading the game, coin machine, achievements or information scene. A fresh
 * install starts with 3 coins, and the balance is set back to 3 when the application quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Starts true and is cleared on the first accepted start, so extra clicks during the
    /// 2.5-second wait cannot charge another coin or start a second load.
    /// </summary>
    public bool buttonPressed = true;
    public Animator transition;

    public AudioClip startSound;
    public AudioClip insertCoin;
    public AudioClip denied;
    public AudioClip achievementsSound;
    public AudioSource audioSource;

    private int playerCoins = 3;
    private int score;
    private int timesPlayed;

    private const string playerCoinsKey = "playerCoins";

    [SerializeField]
    private TextMeshProUGUI coinText;
    [SerializeField]
    private TextMeshProUGUI warningText;

    void Start()
    {
        // Only a missing key is seeded with the default of 3; an existing balance, even 0, is
        // kept.
        if (PlayerPrefs.HasKey(playerCoinsKey))
        {
            playerCoins = PlayerPrefs.GetInt(playerCoinsKey, 0);
        }
        else
        {
            PlayerPrefs.SetInt(playerCoinsKey, playerCoins);
        }

        timesPlayed = PlayerPrefs.GetInt("timesPlayed", timesPlayed);
        coinText.text = playerCoins.ToString();
        PlayerPrefs.Save();
    }

    public void OnQuitClick()
    {
        Application.Quit();
    }
    
    public void OnStartClick()
    {   
        //if the player has at least 1 coin and hasn't pressed the button then load the game, else error playing
        if (playerCoins >= 1)
        {
            if (buttonPressed)
            {  
                // Each accepted start increments the saved play count read by the achievements
                // screen and zeroes the stored score for the new run.
                timesPlayed++;
                score = 0;
                PlayerPrefs.SetInt("Score",score);
                PlayerPrefs.SetInt("timesPlayed",timesPlayed);
                PlayerPrefs.Save();
                buttonPressed = false;
                CoinRemove();
                StartCoroutine(PlaySoundAndLoadGame());
            }
        }
        else
        {
            audioSource.PlayOneShot(denied);
            warningText.text = "You dont have enough coins to play. Go challenge yourself at the Coin Machine to earn some coins!";
        } 
    }

    public void OnAchievementClick()
    {
        StartCoroutine(AchievementLoad());
    }

    /// <summary>
    /// Waits 1.5 seconds so the sound and transition can play before the scene changes.
    /// </summary>
    private IEnumerator AchievementLoad()
    {
        audioSource.PlayOneShot(achievementsSound);
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("AchievementsMenu");
    }

    public void OnInfoClick()
    {
        StartCoroutine(InfoLoad());
    }

    private IEnumerator InfoLoad()
    {
        audioSource.PlayOneShot(achievementsSound);
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("InformationMenu");
    }

    private IEnumerator PlaySoundAndLoadGame()
    {
        audioSource.PlayOneShot(startSound);
        yield return new WaitForSeconds(2.5f);
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// No balance check happens here; OnStartClick calls this only when at least one coin is held.
    /// </summary>
    public void CoinRemove()
    {
        playerCoins--;
        PlayerPrefs.SetInt(playerCoinsKey, playerCoins);
        PlayerPrefs.Save();
        coinText.text = playerCoins.ToString();
    }

    public void OnInsertCoinClick()
    {
        StartCoroutine(LoadInsertCoin());
    }

    private IEnumerator LoadInsertCoin()
    {
        audioSource.PlayOneShot(insertCoin);
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("CoinMachine");
    }

    //Reset the player coins when game closes
    private void OnApplicationQuit()
    {
        // Runs as the application exits, so every launch begins with 3 coins regardless of what
        // was earned or spent.
        playerCoins = 3;
        PlayerPrefs.SetInt(playerCoinsKey,playerCoins);
        PlayerPrefs.Save();
    }
}
