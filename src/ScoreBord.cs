/*
 * Keeps a score that rises with the frame count while running, saves the score and best score to
 * PlayerPrefs on every increase, and shows both in TextMeshPro labels. It also holds a health
 * value that TakeDamage lowers and shows as an image fill.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class ScoreBord : MonoBehaviour {
    public Animator healthBarAnimator;
    public Image healthBar;
    public float healthAmount = 100f;
    public float healthDecrease = 1000000f;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI HighScoreText;
    public int score;
    private int highScore;
    private float scoreSpeed = 0.07f;
    private float framesSinceIncrease = 0;
    private bool Running = true;

    public void Start()
    {
        scoreText.text = "Score: " +score.ToString();
        HighScoreText.text = "Highscore: " + highScore.ToString();
        score = PlayerPrefs.GetInt("Score", score);
        scoreText.text = "Score: " + score.ToString();
        highScore = PlayerPrefs.GetInt("highscore", highScore);
        HighScoreText.text = "Highscore: " + highScore.ToString();
    }

    private void Update()
    {
        
        if(Running == true)
        {
            framesSinceIncrease ++ ;
            // The counter goes up once per frame and 0.07 * 60 is 4.2, so it reaches 5 on the
            // fifth frame and the score rises by one every five frames.
            if(framesSinceIncrease >= scoreSpeed * 60)
            {
                IncreaseScore();
                framesSinceIncrease = 0;
            }

        }
    }

    public void IncreaseScore()
    {
        score++;
        PlayerPrefs.SetInt("Score", score);
        PlayerPrefs.Save();
        scoreText.text = "Score: " + score.ToString();
        if (score > highScore) // so the posible highscore only checks when Score is higher than Highscore
        {
            highScore = score;
            HighScoreText.text = "Highscore: " + highScore.ToString();
            PlayerPrefs.SetInt("highscore", highScore);
            PlayerPrefs.Save();
        }
    }

    public void StopGame()
    {
        Running = false;
        SceneManager.LoadScene("GameOverMenu");
        scoreText.text = "Score: " + score.ToString();
    }

    public void TakeDamage(float damage)
    {
        healthAmount -= damage;
        // The fill uses a 0 to 1 range, so a health of 100 shows a full bar and 50 shows it half
        // full.
        healthBar.fillAmount = healthAmount / 100;
    }
}
