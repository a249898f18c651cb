/*
 * Runs a timed arithmetic quiz in which the player types the result of a random three-digit number
 * plus or minus a random number below 1000. A correct answer raises a per-session count and a
 * saved lifetime count, and every third correct answer in a session adds one coin to the stored
 * balance and to the coinsGained counter read by the achievements screen. The Timer coroutine
 * allows about 50 seconds per session and then disables the confirm button; restarting clears the
 * session count and starts a fresh timer. Entering one particular number instead increments a
 * hidden saved counter and plays an animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoinGainMachine : MonoBehaviour
{
    public Animator transition;
    public Animator easterEgg;

    
    [SerializeField]
    private TMP_InputField playerInput;
    [SerializeField]
    private TextMeshProUGUI question;
    [SerializeField]
    private TextMeshProUGUI answerStatus;
    [SerializeField]
    private TextMeshProUGUI correctAnswersText;
    [SerializeField]
    private Button confirmAnswerButton;
    [SerializeField]
    private Button restartButton;
    [SerializeField]
    private TextMeshProUGUI timerText;
    [SerializeField]
    private TextMeshProUGUI coinObtainedText;
    //Random number generation
    private int number1;
    private int number2;
    private string numberOperator;
    private int randomNum;
    /// <summary>
    /// Set by CalculateQuestion from number1, number2 and numberOperator, then compared with the
    /// parsed input.
    /// </summary>
    public int questionAnswer;

    //player Answer
    private int playerAnswer;

    //Timer
    private float quizTimer;
    private Coroutine timerCoroutine;

    //Correct Answers count for coin gain
    private int correctAnswers;
    private int answerAchievement;

    //Achievement count
    private int coinsGained;
    //Secret Easter Egg
    private int viscachaSecret = 0;
    private const string playerCoinsKey = "playerCoins";

    //BackButton
    public void OnBackClick()
    {
        StartCoroutine(LoadBack());
    }

    /// <summary>
    /// Starts the transition animation and waits one second so it can play before the scene is
    /// swapped.
    /// </summary>
    private IEnumerator LoadBack()
    {
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("MainMenu");
    }

    void Start()
    {
        QuestionShow();
        CalculateQuestion();
        timerCoroutine = StartCoroutine(Timer());
        // Uninitialised int fields start at 0, so each counter read here defaults to 0 when its
        // key is missing.
        coinsGained = PlayerPrefs.GetInt("coinsGained",coinsGained);
        answerAchievement = PlayerPrefs.GetInt("correctAnswers",answerAchievement);
        viscachaSecret = PlayerPrefs.GetInt("viscachaSecret",viscachaSecret);
    }

    //Update timer each frame on screen
    void Update()
    {
        // Update only decrements while quizTimer is non-negative. Casting truncates the displayed
        // value, so 12.7 shows as "Time Left: 12". Once the value drops below zero, the countdown
        // text is cleared.
        if (quizTimer >= 0f)
        {
            quizTimer -= Time.deltaTime;
        }
        
        if (quizTimer >= 0f)
        {
            timerText.text = "Time Left: " + ((int)quizTimer);
        }
        else if(quizTimer <= 0f)
        {
            timerText.text = "";
        }
        
    }

    //if player presses restart button
    public void onRestartClick()
    {
        // Restarting resets only the session count; the lifetime answer count and any coins
        // already earned are kept.
        confirmAnswerButton.interactable = true;

        answerStatus.text = "";

        correctAnswers = 0;
        correctAnswersText.text = "Correct Answers: " + correctAnswers.ToString();
        // Stopping the earlier coroutine first keeps only one timer running, so an old timer
        // cannot later print "Time is UP!" and disable the button partway through the new session.
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }
        timerCoroutine = StartCoroutine(Timer());
        QuestionShow();
    }

    //if the player presses confirm
    public void OnConfirmAnswer()
    {
        // TryParse accepts a leading minus sign, which subtraction questions need (e.g. 150-700 =
        // -550), and rejects empty or non-numeric input.
        if(int.TryParse(playerInput.text, out playerAnswer))
        {
            if (playerAnswer == questionAnswer)
            {
                answerStatus.text = "Correct!";
                QuestionShow();
                CalculateQuestion();
                playerInput.text = "";
                correctAnswers++;

                answerAchievement++;
                PlayerPrefs.SetInt("correctAnswers" , answerAchievement);
                PlayerPrefs.Save();

                correctAnswersText.text = "Correct Answers: " + correctAnswers.ToString();

                // Coins are awarded at session counts of 3, 6, 9 and so on, one coin each time.
                if(correctAnswers % 3 == 0) 
                {
                    coinObtainedText.text = "You Gained a Coin Yippie!";
                    CoinGaining();
                }
                
            }
            else if(playerAnswer == 229191381)
            {
                // This fixed number is checked only after the input fails to match the real
                // answer. Each entry increments and saves the hidden counter, which
                // AchievementGaining treats as unlocked from 1 upward.
                viscachaSecret ++;
                PlayerPrefs.SetInt("viscachaSecret", viscachaSecret);
                PlayerPrefs.Save();
                answerStatus.text = "oh?";
                easterEgg.SetTrigger("Start");
            }
            else
            {
                answerStatus.text = "Incorrect! Try Again";
                playerInput.text = "";
            }
        }
        else
        {
            answerStatus.text = "Only Enter Numbers Please";
        }
    }

    //function for the player to gain a coin after scoring 3 correct answers
    //ties into savefile
    public void CoinGaining()
    {
        // The balance is read from storage, incremented and written back, so the coin survives
        // scene changes. coinsGained separately tracks lifetime coins for achievements.
        int currentCoins = PlayerPrefs.GetInt(playerCoinsKey,0);
        currentCoins ++;
        coinsGained++;
        PlayerPrefs.SetInt(playerCoinsKey,currentCoins);
        PlayerPrefs.SetInt("coinsGained", coinsGained);
        PlayerPrefs.Save();
    }

    //Question display with random numbers
    
    public void QuestionShow()
    {
        // Random.Range with ints excludes the upper bound, so number1 is 100 to 999, number2 is 0
        // to 999, and randomNum is 0 or 1.
        number1 = UnityEngine.Random.Range(100, 1000);
        number2 = UnityEngine.Random.Range(0, 1000);
        randomNum = UnityEngine.Random.Range(0, 2);

        switch (randomNum)
        {
            case 0:
            {
             numberOperator = "+";
             break;
            }
            case 1:
            {
             numberOperator = "-";
             break;
            }
        }

        // This must run after the operator is chosen, because CalculateQuestion reads
        // numberOperator. For example, 120 - 845 gives -725.
        CalculateQuestion();

        // The question is shown with no spaces, e.g. "512+37".
        question.text = number1.ToString() + numberOperator + number2.ToString();


    }

    //Calculating what the answer to the equation is.
    public int CalculateQuestion()
    {
        // Any operator other than "+" is treated as subtraction.
        if(numberOperator == "+")
        {
            questionAnswer = number1 + number2;
        }
        else
        {
            questionAnswer = number1 - number2;
        }

        return questionAnswer;

    }
    //Timer function
    IEnumerator Timer()
    {
        // The loop runs 50 times, one second apart, so a session lasts about 50 seconds. It also
        // resets quizTimer, which Update counts down for display.
        quizTimer = 50f;
        for (float timeRemaining = quizTimer; timeRemaining > 0f; timeRemaining--)
        {
            timerText.text = "Time Left: " + quizTimer.ToString();
            yield return new WaitForSeconds(1f);
        }
        answerStatus.text = "Time is UP!";
        confirmAnswerButton.interactable = false;
    }
}
