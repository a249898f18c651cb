/*
 * Reads six stored counters from PlayerPrefs when the scene starts and colours each achievement
 * label green if its counter has reached that label's threshold, or red if not. Start loads every
 * counter with a default of 0, writes the same values straight back and saves, so each key exists
 * in storage even on a first run. It then calls AchievementCheck once; the colours are set only in
 * that call, so the screen shows the stored values as they were at load time. OnBackClick returns
 * to the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class AchievementGaining : MonoBehaviour
{
    /// <summary>
    /// Seven high-score tiers, checked against highScore at 5000, 25000, 50000, 125000, 250000,
    /// 500000 and 1000000, in that order.
    /// </summary>
    [SerializeField]
    private TMP_Text highScore1Text;
    [SerializeField]
    private TMP_Text highScore2Text;
    [SerializeField]
    private TMP_Text highScore3Text;
    [SerializeField]
    private TMP_Text highScore4Text;
    [SerializeField]
    private TMP_Text highScore5Text;
    [SerializeField]
    private TMP_Text highScore6Text;
    [SerializeField]
    private TMP_Text highScore7Text;


    /// <summary>
    /// Four coin tiers, checked against coinsGained at 1, 5, 10 and 20.
    /// </summary>
    [SerializeField]
    private TMP_Text CoinGain1Text;
    [SerializeField]
    private TMP_Text CoinGain2Text;
    [SerializeField]
    private TMP_Text CoinGain3Text;
    [SerializeField]
    private TMP_Text CoinGain4Text;

    /// <summary>
    /// Four quiz tiers, checked against the lifetime correct-answer count at 5, 15, 30 and 50.
    /// </summary>
    [SerializeField]
    private TMP_Text Answers1Text;
    [SerializeField]
    private TMP_Text Answers2Text;
    [SerializeField]
    private TMP_Text Answers3Text;
    [SerializeField]
    private TMP_Text Answers4Text;

    /// <summary>
    /// Five play-count tiers, checked against timesPlayed at 1, 5, 10, 20 and 50.
    /// </summary>
    [SerializeField]
    private TMP_Text Game1Text;
    [SerializeField]
    private TMP_Text Game2Text;
    [SerializeField]
    private TMP_Text Game3Text;
    [SerializeField]
    private TMP_Text Game4Text;
    [SerializeField]
    private TMP_Text Game5Text;

    /// <summary>
    /// Five collision tiers, checked against timesCollided at 1, 5, 10, 20 and 50.
    /// </summary>
    [SerializeField]
    private TMP_Text Obstacle1Text;
    [SerializeField]
    private TMP_Text Obstacle2Text;
    [SerializeField]
    private TMP_Text Obstacle3Text;
    [SerializeField]
    private TMP_Text Obstacle4Text;
    [SerializeField]
    private TMP_Text Obstacle5Text;

    /// <summary>
    /// The secret entry gets its real title and description only once it is unlocked; until then it
    /// keeps the text authored in the scene.
    /// </summary>
    [SerializeField]
    private TMP_Text secretAchievementText;
    [SerializeField]
    private TMP_Text secretAchievementTitle;

    /// <summary>
    /// Local copies of the stored counters; these zero initialisers are overwritten in Start before
    /// any check runs.
    /// </summary>
    private int highScore = 0;
    private int coinsGained = 0;

    private int answerAchievement = 0;

    private int timesPlayed = 0;

    private int timesCollided = 0;

    private int viscachaSecret = 0;

    /// <summary>
    /// Key names must match the strings other scenes write, e.g. CoinGainMachine writes
    /// "coinsGained", "correctAnswers" and "viscachaSecret", and MainMenu writes "timesPlayed".
    /// </summary>
    private const string highScoreKey = "highscore";
    private const string coinsGainedKey = "coinsGained";
    private const string correctAnswersKey = "correctAnswers";
    private const string timesPlayedKey = "timesPlayed";
    private const string timesCollidedKey = "timesCollided";
    private const string viscachaSecretKey = "viscachaSecret";

    void Start() 
    {

        // A missing key yields the default 0, which leaves every tier for that counter red.
        highScore = PlayerPrefs.GetInt(highScoreKey,0);
        coinsGained = PlayerPrefs.GetInt(coinsGainedKey,0);
        answerAchievement = PlayerPrefs.GetInt(correctAnswersKey,0);
        timesPlayed = PlayerPrefs.GetInt(timesPlayedKey,0);
        timesCollided = PlayerPrefs.GetInt(timesCollidedKey,0);
        viscachaSecret = PlayerPrefs.GetInt(viscachaSecretKey,0);

        // Writing the loaded values back creates any missing key with 0, and Save flushes them to
        // storage.
        PlayerPrefs.SetInt(highScoreKey,highScore);
        PlayerPrefs.SetInt(coinsGainedKey,coinsGained);
        PlayerPrefs.SetInt(correctAnswersKey,answerAchievement);
        PlayerPrefs.SetInt(timesPlayedKey,timesPlayed);
        PlayerPrefs.SetInt(timesCollidedKey,timesCollided);
        PlayerPrefs.SetInt(viscachaSecretKey,viscachaSecret);
        PlayerPrefs.Save();

        // This must follow the loads above; otherwise every counter would still hold its 0
        // initialiser and every label would show red.
        AchievementCheck();

    }

    /// <summary>
    /// Each tier is an independent &gt;= test, so tiers build on each other: a high score of 60000
    /// passes 5000, 25000 and 50000, turning the first three labels green while the other four stay
    /// red.
    /// </summary>
    private void AchievementCheck()
    {
        

        //Achievements based on player highscore
        if (highScore >= 5000)
        {
            highScore1Text.color = Color.green;
        }
        else
        {
            highScore1Text.color = Color.red;
        }

        if (highScore >= 25000)
        {
            highScore2Text.color = Color.green;
        }
        else
        {
            highScore2Text.color = Color.red;
        }

        if (highScore >= 50000)
        {
            highScore3Text.color = Color.green;
        }
        else
        {
            highScore3Text.color = Color.red;
        }

        if (highScore >= 125000)
        {
            highScore4Text.color = Color.green;
        }
        else
        {
            highScore4Text.color = Color.red;
        }

        if (highScore >= 250000)
        {
            highScore5Text.color = Color.green;
        }
        else
        {
            highScore5Text.color = Color.red;
        }

        if (highScore >= 500000)
        {
            highScore6Text.color = Color.green;
        }
        else
        {
            highScore6Text.color = Color.red;
        }

        if (highScore >= 1000000)
        {
            highScore7Text.color = Color.green;
        }
        else
        {
            highScore7Text.color = Color.red;
        }

        //Achievements based on player coins obtained
        if (coinsGained >= 1)
        {
            // With coinsGained at 7, the 1 and 5 tiers turn green and the 10 and 20 tiers stay
            // red.
            CoinGain1Text.color = Color.green;
        }
        else
        {
            CoinGain1Text.color = Color.red;
        }

        if (coinsGained >= 5)
        {
            CoinGain2Text.color = Color.green;
        }
        else
        {
            CoinGain2Text.color = Color.red;
        }

        if (coinsGained >= 10)
        {
            CoinGain3Text.color = Color.green;
        }
        else
        {
            CoinGain3Text.color = Color.red;
        }

        if (coinsGained >= 20)
        {
            CoinGain4Text.color = Color.green;
        }
        else
        {
            CoinGain4Text.color = Color.red;
        }

        //Achievements based on quiz answer counter
        if (answerAchievement >= 5)
        {
            // answerAchievement is the lifetime count that CoinGainMachine increments and saves on
            // each correct answer, so it is never reset by restarting a quiz.
            Answers1Text.color = Color.green;
        }
        else
        {
            Answers1Text.color = Color.red;
        }

        if (answerAchievement >= 15)
        {
            Answers2Text.color = Color.green;
        }
        else
        {
            Answers2Text.color = Color.red;
        }

        if (answerAchievement >= 30)
        {
            Answers3Text.color = Color.green;
        }
        else
        {
            Answers3Text.color = Color.red;
        }

        if (answerAchievement >= 50)
        {
            Answers4Text.color = Color.green;
        }
        else
        {
            Answers4Text.color = Color.red;
        }

        //Achievements based on player played times
        if (timesPlayed >= 1)
        {
            // MainMenu increments timesPlayed on every accepted start, so the first tier turns
            // green after one run has begun.
            Game1Text.color = Color.green;
        }
        else
        {
            Game1Text.color = Color.red;
        }

        if (timesPlayed >= 5)
        {
            Game2Text.color = Color.green;
        }
        else
        {
            Game2Text.color = Color.red;
        }

        if (timesPlayed >= 10)
        {
            Game3Text.color = Color.green;
        }
        else
        {
            Game3Text.color = Color.red;
        }

        if (timesPlayed >= 20)
        {
            Game4Text.color = Color.green;
        }
        else
        {
            Game4Text.color = Color.red;
        }

        if (timesPlayed >= 50)
        {
            Game5Text.color = Color.green;
        }
        else
        {
            Game5Text.color = Color.red;
        }

        //Achievements based on player hit with obstacle times

        if (timesCollided >= 1)
        {
            // The same cumulative pattern as above: 12 collisions light the 1, 5 and 10 tiers.
            Obstacle1Text.color = Color.green;
        }
        else
        {
            Obstacle1Text.color = Color.red;
        }

        if (timesCollided >= 5)
        {
            Obstacle2Text.color = Color.green;
        }
        else
        {
            Obstacle2Text.color = Color.red;
        }

        if (timesCollided >= 10)
        {
            Obstacle3Text.color = Color.green;
        }
        else
        {
            Obstacle3Text.color = Color.red;
        }

        if (timesCollided >= 20)
        {
            Obstacle4Text.color = Color.green;
        }
        else
        {
            Obstacle4Text.color = Color.red;
        }

        if (timesCollided >= 50)
        {
            Obstacle5Text.color = Color.green;
        }
        else
        {
            Obstacle5Text.color = Color.red;
        }

        //Secret Achievements
        
        if (viscachaSecret >= 1)
        {
            // CoinGainMachine increments viscachaSecret, so any value from 1 upward unlocks this
            // entry. Unlocking also replaces the title and description text; the locked branch
            // only colours both labels red.
            secretAchievementText.color = Color.green;
            secretAchievementTitle.text = "Viscacha Hunter";
            secretAchievementText.text = "Find The Sand Rabbit";
        }
        else
        {
            secretAchievementText.color = Color.red;
            secretAchievementTitle.color = Color.red;
        }
    }

    public void OnBackClick()
    {
        // The scene is loaded by name, so "MainMenu" must be included in the build's scene list.
        SceneManager.LoadScene("MainMenu");
    }
}
