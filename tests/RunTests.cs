// Jobs 10-17 of shared/JOBS.md: the run in the Game scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the Game scene through scripted input and waits, then checks score, movement, speed
/// changes, power-ups, death, the boss fight, map chunks, parallax and the stop button. Each test
/// calls Load first, optionally with saved values, then alternates Do steps with assertions on
/// physics, UI text, saved values, the scene name and printed output. The static helpers look
/// objects up fresh on each call. Printed evidently returns only what was printed since its
/// previous call, since the boss test asserts a line that an earlier call already returned is gone.
/// </summary>
public class RunTests : GameTest
{
    static PlayerController Player => Object.FindObjectOfType<PlayerController>();
    static Vector2 Velocity(string name) => Find<Rigidbody2D>(name).velocity;
    static float X(string name) => GameObject.Find(name).transform.position.x;
    /// <summary>
    /// Transform only implements the non-generic IEnumerable over its children, so Cast is needed
    /// to query the Map children with LINQ.
    /// </summary>
    static IEnumerable<Transform> Chunks() => GameObject.Find("Map").transform.Cast<Transform>();
    /// <summary>
    /// Formats each active chunk as name@x, sorted left to right, so index 0 is the oldest visible
    /// chunk and the last entry is the newest.
    /// </summary>
    static string[] ActiveChunks() => Chunks().Where(c => c.gameObject.activeSelf).OrderBy(c => c.position.x).Select(c => $"{c.name}@{c.position.x}").ToArray();

    [Fact]
    public void ScoreRisesEveryFifthFrameAndIsSaved()
    {
        Load("Game", ("Score", 0), ("highscore", 50));
        Do("wait 1");
        // At one point every fifth frame, 12 points after one second means 60 frames per second;
        // the stored highscore stays 50 because the score has not passed it yet.
        Assert.Equal(("Score: 12", "Highscore: 50", 50), (Text("scoreText"), Text("HighScoreText"), Saved("highscore")));
        Do("wait 9");
        Assert.Equal(("Score: 120", "Highscore: 120"), (Text("scoreText"), Text("HighScoreText")));
        // After ten seconds the score of 120 has passed 50, so both the score and the highscore
        // are stored.
        Assert.Equal((120, 120), (Saved("Score"), Saved("highscore")));
    }

    [Fact]
    public void PlayerRunsJumpsFromTheGroundHopsAndSlides()
    {
        Load("Game");
        Do("wait 1", "press Jump", "wait 0.02");
        Assert.Equal(8, Velocity("Player").x);
        Assert.InRange(Velocity("Player").y, 11.5f, 12f);
        Assert.Contains("[audioSource] play jumpSound", Printed());
        Do("release Jump", "wait 0.02");
        Assert.InRange(Velocity("Player").y, 0.9f, 1.2f);
        Do("wait 0.2", "press Jump", "wait 0.02");
        Assert.InRange(Velocity("Player").y, -2f, 0f);
        Do("release Jump", "wait 2");
        // Once the player has landed, height settles at 0.5 with no vertical speed, so the next
        // jump starts from the ground.
        Assert.Equal((0.5f, 0f), (GameObject.Find("Player").transform.position.y, Velocity("Player").y));
        Do("press Jump", "wait 0.5", "press Slide", "wait 0.1");
        Assert.Contains("[Player] Sliding = True", Printed());
        Assert.InRange(Velocity("Player").y, -8f, -4f);
        Do("wait 1", "release Slide", "wait 0.02");
        Assert.Contains("[Player] Sliding = False", Printed());
    }

    [Fact]
    public void RunSpeedRisesEveryFiftySecondsUpToSixteen()
    {
        Load("Game");
        Do("wait 50.1");
        Assert.Equal(10, Player.currentRunSpeed);
        Do("wait 200");
        // From 8 the speed gains 2 per 50 seconds: 250.1 seconds gives five steps, or 18, which is
        // capped at 16.
        Assert.Equal(16, Player.currentRunSpeed);
    }

    [Fact]
    public void ObstacleSlowsAndCountsWhileSpikeOnlySlows()
    {
        Load("Game", ("timesCollided", 2));
        Do("wait 1", "hit Obstacle", "wait 0.1");
        Assert.Equal((4, 3), (Player.currentRunSpeed, Saved("timesCollided")));
        Do("wait 1.2");
        Assert.Equal(8, Player.currentRunSpeed);
        Do("hit Spike", "wait 0.1");
        // A spike halves the run speed as the obstacle did, but timesCollided stays at 3.
        Assert.Equal((4, 3), (Player.currentRunSpeed, Saved("timesCollided")));
    }

    [Fact]
    public void OverlappingSlowDownsAddUpAndCancelOut()
    {
        Load("Game");
        // The follower is removed so that catching the stopped player cannot end the run during
        // the test.
        Object.Destroy(GameObject.Find("Enemy"));
        Do("hit Obstacle", "wait 0.5", "hit Spike", "wait 0.1");
        // Each slowdown subtracts 4, so the overlap takes 8 down to 0; each one ends after roughly
        // 1.2 seconds, first restoring 4 and then 8.
        Assert.Equal(0, Player.currentRunSpeed);
        Do("wait 0.7");
        Assert.Equal(4, Player.currentRunSpeed);
        Do("wait 0.5");
        Assert.Equal(8, Player.currentRunSpeed);
    }

    [Fact]
    public void ShieldSpeedsUpAndIgnoresContactsForEightSeconds()
    {
        Load("Game");
        Do("wait 1", "hit Shield", "wait 0.1");
        Assert.Null(GameObject.Find("Shield"));
        Assert.Contains("[audioSource] play shieldGrab", Printed());
        Do("hit Obstacle", "wait 1", "hit Enemy", "wait 1");
        // Under the shield the speed is 10 instead of 8, and neither contact slows the player or
        // is counted.
        Assert.Equal((10, -1), (Player.currentRunSpeed, Saved("timesCollided")));
        Assert.DoesNotContain("Died", Printed());
        Do("wait 6");
        Assert.Equal(8, Player.currentRunSpeed);
    }

    [Fact]
    public void EnemyKillsThePlayerAndGameOverFollows()
    {
        Load("Game");
        Do("wait 1", "hit Enemy", "wait 0.1");
        Assert.Contains("[Player] trigger Died", Printed());
        Assert.Equal(Vector2.zero, Velocity("Player"));
        Do("wait 1.8");
        Assert.Equal("Game", Scene);
        Do("wait 0.2");
        // The menu opens about two seconds after death and shows the score that was saved.
        Assert.Equal(("GameOverMenu", "Score: " + Saved("Score")), (Scene, Text("scoreText")));
    }

    [Fact]
    public void FollowerKeepsPaceThenCatchesThePlayerAfterTwoObstacles()
    {
        Load("Game");
        Do("wait 3");
        // The follower trails the player by about 8 units while both run at the same speed.
        Assert.InRange(X("Player") - X("Enemy"), 7.9f, 8.1f);
        Do("hit Obstacle", "wait 1.5");
        Assert.Equal(8, Velocity("Enemy").x);
        Assert.DoesNotContain("Died", Printed());
        Do("hit Obstacle", "wait 1.5");
        // The second obstacle lets the follower reach the player, which stops it and kills the
        // player.
        Assert.Equal(Vector2.zero, Velocity("Enemy"));
        Assert.Contains("[Player] trigger Died", Printed());
    }

    [Fact]
    public void BossFightFromScoreThousandUntilHealthRunsOut()
    {
        // Starting at 990, one second adds 12 points and reaches 1002, past the 1000 that starts
        // the boss fight.
        Load("Game", ("Score", 990));
        // Discards what loading printed, so the next read covers only the boss start.
        Printed();
        Do("wait 1");
        var printed = Printed();
        foreach (var line in new[] { "[bossAnimator] trigger Start", "[healthBarAnimator] trigger Start", "[mainMusic] stop", "[soundEffects] play bossLand", "[bossMusic] play" })
            Assert.Contains(line, printed);
        Do("wait 5");
        Assert.InRange(Find<Image>("healthBar").fillAmount, 0.4f, 0.6f);
        // Matches animstart followed by 1, 2 or 3.
        Assert.Matches("animstart[123]", Printed());
        Do("wait 6");
        printed = Printed();
        foreach (var line in new[] { "[bossAnimator] trigger End", "[healthBarAnimator] trigger End", "[bossMusic] stop", "[mainMusic] play" })
            Assert.Contains(line, printed);
        Do("wait 5");
        // Five more seconds after the end bring no new start, so the fight runs once per run.
        Assert.DoesNotContain("trigger Start", Printed());
    }

    [Fact]
    public void MapShowsANewChunkEveryFiftyFourUnits()
    {
        Load("Game");
        Do("wait 0.1");
        Assert.Equal("FirstChunk@0", ActiveChunks()[0]);
        Assert.EndsWith("@54", ActiveChunks()[1]);
        // At 8 units per second the player is near x 82 after 10.2 seconds, which brings in the
        // chunk at 108 and hides the one at 0.
        Do("wait 10.1");
        Assert.Equal(2, ActiveChunks().Length);
        Assert.EndsWith("@108", ActiveChunks()[1]);
        Assert.DoesNotContain("FirstChunk@0", ActiveChunks());
    }

    [Fact]
    public void MapNeverShowsTheChunkJustHidden()
    {
        Load("Game");
        // A speed of 300 crosses many chunks within 600 frames.
        Player.currentRunSpeed = 300;
        var shown = new List<string>();
        for (var frame = 0; frame < 600; frame++)
        {
            PlayerLoop.Frame();
            var newest = Chunks().Where(c => c.gameObject.activeSelf).OrderBy(c => c.position.x).Last().name;
            if (shown.LastOrDefault() != newest) shown.Add(newest);
        }
        Assert.True(shown.Count > 20);
        // No chunk appears again two changes later, so the one just hidden is never reused as the
        // next chunk.
        for (var i = 2; i < shown.Count; i++) Assert.NotEqual(shown[i - 2], shown[i]);
    }

    [Fact]
    public void ParallaxFollowsItsFractionOfTheCameraAndReanchors()
    {
        Load("Game");
        Do("wait 1");
        Assert.Equal(0.3f * X("Virtual Camera"), X("Background"), 3);
        Do("wait 4");
        // After five seconds the background has moved ahead by 20 units once, on top of its 0.3
        // share of the camera.
        Assert.Equal(20 + 0.3f * X("Virtual Camera"), X("Background"), 3);
    }

    [Fact]
    public void StopGameStopsTheScoreAndOpensGameOver()
    {
        Load("Game");
        Do("wait 1", "click StopGame");
        // Stopping after one second freezes the score at 12, saves it and opens the menu.
        Assert.Equal(("GameOverMenu", "Score: 12", 12), (Scene, Text("scoreText"), Saved("Score")));
    }
}
