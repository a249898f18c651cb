/*
 * Shows the last run's score, the stored high score and the coin balance on the game-over screen,
 * and lets the player spend one coin to retry or return to the menu. Start reads the three values
 * with a default of 0 and writes them back, so the keys exist in storage.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class GameOverUI : MonoBehaviour
{
    [SerializeField]
    private TMP_Text highScoreText;
    [SerializeField]
    private TMP_Text scoreText;
    [SerializeField]
    private TMP_Text coinText;
    [SerializeField]
    private TMP_Text warningText;

    private const string playerCoinsKey = "playerCoins";
    private const string highScoreKey = "highscore";
    private const string scoreKey = "Score";

    private int highScore;
    private int playerCoins;
    private int score;

    void Start()
    {
        highScore = PlayerPrefs.GetInt(highScoreKey, 0);
        playerCoins = PlayerPrefs.GetInt(playerCoinsKey, 0);
        score = PlayerPrefs.GetInt(scoreKey, 0);


        PlayerPrefs.SetInt(playerCoinsKey, playerCoins);
        PlayerPrefs.SetInt(highScoreKey, highScore);
        PlayerPrefs.SetInt(scoreKey, score);
        PlayerPrefs.Save();

        scoreText.text = "Score: " + score.ToString();
        highScoreText.text = "HighScore: " + highScore.ToString();
        coinText.text = playerCoins.ToString();
    }

    //player restarting, remove a coin and restart the game, if not enough go do more trivia
    public void OnRetryClick()
    {
        // A retry costs one coin: the reduced balance and a zeroed score are saved before the Game
        // scene loads. With no coins, only a warning is shown.
        if (playerCoins >= 1)
        {
            score = 0;
            playerCoins--;
            PlayerPrefs.SetInt(playerCoinsKey, playerCoins);
            PlayerPrefs.SetInt(scoreKey, score);
            PlayerPrefs.Save();
            coinText.text = "Coins: " + playerCoins.ToString();
            SceneManager.LoadScene("Game");
        }
        else
        {
            warningText.text = "you don't have enough coins go to the coinMachine for coins";
        }
    }

    public void OnQuitClick()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
