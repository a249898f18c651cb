// Jobs 1-9 and 18 of shared/JOBS.md: the menus, the coin machine, achievements and game over.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static int Answer()
    {
        var question = Text("question");
        var at = question.IndexOfAny(new[] { '+', '-' }, 1);
        int a = int.Parse(question[..at]), b = int.Parse(question[(at + 1)..]);
        return question[at] == '+' ? a + b : a - b;
    }

    [Fact]
    public void NewPlayerGetsThreeCoins()
    {
        Load("MainMenu");
        Assert.Equal("3", Text("coinText"));
        Assert.Equal(3, Saved("playerCoins"));
    }

    [Fact]
    public void StartSpendsOneCoinOnceAndLoadsGameAfterTheSound()
    {
        Load("MainMenu");
        Do("click OnStartClick", "click OnStartClick", "wait 2.4");
        Assert.Contains("[audioSource] play startSound", Printed());
        Assert.Equal(("MainMenu", "2"), (Scene, Text("coinText")));
        Assert.Equal((2, 1, 0), (Saved("playerCoins"), Saved("timesPlayed"), Saved("Score")));
        Do("wait 0.1");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void StartWithoutCoinsIsDenied()
    {
        Load("MainMenu", ("playerCoins", 0));
        Do("click OnStartClick", "wait 3");
        Assert.Contains("[audioSource] play denied", Printed());
        Assert.StartsWith("You dont have enough coins to play.", Text("warningText"));
        Assert.Equal(("MainMenu", 0, -1), (Scene, Saved("playerCoins"), Saved("timesPlayed")));
    }

    [Theory]
    [InlineData("OnAchievementClick", "achievementsSound", "1.4", "AchievementsMenu")]
    [InlineData("OnInfoClick", "achievementsSound", "1.4", "InformationMenu")]
    [InlineData("OnInsertCoinClick", "insertCoin", "0.9", "CoinMachine")]
    public void MenuButtonsOpenTheirScenesAfterTheTransition(string button, string sound, string before, string scene)
    {
        Load("MainMenu");
        Do("click " + button, "wait " + before);
        Assert.Equal("MainMenu", Scene);
        Do("wait 0.1");
        Assert.Equal(scene, Scene);
        var printed = Printed();
        Assert.Contains($"[audioSource] play {sound}", printed);
        Assert.Contains("[transition] trigger Start", printed);
    }

    [Fact]
    public void QuitEndsTheProgramAndPutsTheCoinsBackToThree()
    {
        Load("MainMenu", ("playerCoins", 1));
        Assert.False(Host.Command("click OnQuitClick"));
        Assert.Equal(3, Saved("playerCoins"));
    }

    [Fact]
    public void QuizAnswersRightWrongAndNotANumber()
    {
        Load("CoinMachine");
        Assert.Matches(@"^\d{3}[+-]\d{1,3}$", Text("question"));
        Do("type " + Answer(), "click OnConfirmAnswer");
        Assert.Equal(("Correct!", "Correct Answers: 1", 1), (Text("answerStatus"), Text("correctAnswersText"), Saved("correctAnswers")));
        Do("type " + (Answer() + 1), "click OnConfirmAnswer");
        Assert.Equal(("Incorrect! Try Again", ""), (Text("answerStatus"), Find<TMP_InputField>("playerInput").text));
        var question = Text("question");
        foreach (var input in new[] { "type abc", "type" })
        {
            Do(input, "click OnConfirmAnswer");
            Assert.Equal(("Only Enter Numbers Please", question), (Text("answerStatus"), Text("question")));
        }
        Assert.Equal(1, Saved("correctAnswers"));
    }

    [Fact]
    public void EveryThirdRightAnswerEarnsACoin()
    {
        Load("CoinMachine", ("playerCoins", 1), ("coinsGained", 4));
        for (var right = 1; right <= 6; right++)
        {
            Do("type " + Answer(), "click OnConfirmAnswer");
            Assert.Equal((1 + right / 3, 4 + right / 3), (Saved("playerCoins"), Saved("coinsGained")));
            Assert.Equal(right < 3 ? "" : "You Gained a Coin Yippie!", Text("coinObtainedText"));
        }
    }

    [Fact]
    public void TimerRunsOutAndRestartBeginsAgain()
    {
        Load("CoinMachine");
        Do("wait 10.5");
        Assert.Equal("Time Left: 39", Text("timerText"));
        Do("type " + Answer(), "click OnConfirmAnswer", "wait 39.6");
        Assert.Equal(("Time is UP!", false), (Text("answerStatus"), Find<Button>("confirmAnswerButton").interactable));
        var question = Text("question");
        Do("click onRestartClick");
        Assert.Equal((true, "Correct Answers: 0", "Time Left: 49"), (Find<Button>("confirmAnswerButton").interactable, Text("correctAnswersText"), Text("timerText")));
        Assert.NotEqual(question, Text("question"));
    }

    [Fact]
    public void RestartStopsTheOldTimer()
    {
        Load("CoinMachine");
        Do("wait 30", "click onRestartClick", "wait 25");
        Assert.Equal(("", true), (Text("answerStatus"), Find<Button>("confirmAnswerButton").interactable));
        Do("wait 25.1");
        Assert.Equal("Time is UP!", Text("answerStatus"));
    }

    [Fact]
    public void SecretAnswerStartsTheEasterEgg()
    {
        Load("CoinMachine");
        Do("type 229191381", "click OnConfirmAnswer");
        Assert.Equal("oh?", Text("answerStatus"));
        Assert.Contains("[easterEgg] trigger Start", Printed());
        Assert.Equal(1, Saved("viscachaSecret"));
    }

    [Theory]
    [InlineData("CoinMachine", "OnBackClick", "0.9")]
    [InlineData("InformationMenu", "back", "0")]
    [InlineData("AchievementsMenu", "OnBackClick", "0")]
    public void BackReturnsToTheMainMenu(string scene, string method, string before)
    {
        Load(scene);
        Do("click " + method, "wait " + before);
        Assert.Equal(before == "0" ? "MainMenu" : scene, Scene);
        Do("wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    static TMP_Text[] Tiers() => PlayerLoop.Objects.Select(g => g.GetComponent<TMP_Text>()).Where(t => t && t.name != "secretAchievementTitle").ToArray();

    [Fact]
    public void AchievementTiersAreColouredFromTheSavedCounters()
    {
        Load("AchievementsMenu", ("highscore", 60000), ("coinsGained", 5), ("correctAnswers", 15), ("timesPlayed", 1), ("timesCollided", 0), ("viscachaSecret", 1));
        var green = new[] { "highScore1Text", "highScore2Text", "highScore3Text", "CoinGain1Text", "CoinGain2Text", "Answers1Text", "Answers2Text", "Game1Text", "secretAchievementText" };
        Assert.Equal(26, Tiers().Length);
        Assert.All(Tiers(), t => Assert.Equal(green.Contains(t.name) ? Color.green : Color.red, t.color));
        Assert.Equal(("Viscacha Hunter", "Find The Sand Rabbit"), (Text("secretAchievementTitle"), Text("secretAchievementText")));
    }

    [Fact]
    public void WithNothingSavedEveryTierIsRedAndTheKeysAreWritten()
    {
        Load("AchievementsMenu");
        Assert.All(Tiers(), t => Assert.Equal(Color.red, t.color));
        Assert.Equal(Color.red, Find<TMP_Text>("secretAchievementTitle").color);
        Assert.All(new[] { "highscore", "coinsGained", "correctAnswers", "timesPlayed", "timesCollided", "viscachaSecret" }, key => Assert.Equal(0, Saved(key)));
    }

    [Fact]
    public void GameOverShowsTheRunAndRetrySpendsACoin()
    {
        Load("GameOverMenu", ("Score", 70), ("highscore", 300), ("playerCoins", 1));
        Assert.Equal(("Score: 70", "HighScore: 300", "1"), (Text("scoreText"), Text("highScoreText"), Text("coinText")));
        Do("click OnRetryClick");
        Assert.Equal(("Game", 0, 0), (Scene, Saved("playerCoins"), Saved("Score")));
    }

    [Fact]
    public void RetryWithoutCoinsWarnsAndQuitReturnsToTheMenu()
    {
        Load("GameOverMenu", ("playerCoins", 0));
        Do("click OnRetryClick");
        Assert.Equal(("GameOverMenu", "you don't have enough coins go to the coinMachine for coins"), (Scene, Text("warningText")));
        Do("click OnQuitClick");
        Assert.Equal("MainMenu", Scene);
    }
}
