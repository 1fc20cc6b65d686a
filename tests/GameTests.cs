/*
 * Drives the example's scene with xUnit: the constructor zeroes the stored best, clears the
 * once-continued flag, seeds the random numbers with 3 and reloads the scene, and each test then
 * sends events through Program.Event or calls the game's methods and checks the texts, rows,
 * bricks, killers and stored best. Output captures what one event writes to the console, and
 * NewRows forces rows out of the brick generator at a chosen score.
 */
using System;
using System.IO;
using System.Linq;
using GameScripts;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One class, so the tests of this static scene run one at a time.
public class GameTests
{
    public GameTests()
    {
        // The best is zeroed before loading, since the scene shows the stored best as soon as it
        // starts.
        PlayerPrefs.SetInt(Constants.HIGHSCORE, 0);
        GameController.onceContinued = false;
        // Seed 3 gives every test the same rows, which the layout and health checks depend on.
        UnityEngine.Random.InitState(3);
        Program.Load();
    }

    static GameController Game => GameController.GetInstance();
    static UIController UI => UIController.GetInstance();
    static Brick Nearest => Object.FindObjectsOfType<Brick>().OrderBy(b => b.transform.position.z).First();

    static string Output(string line)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output goes to a buffer only around the one event and is then put back.
        Console.SetOut(output);
        Program.Event(line);
        Console.SetOut(console);
        return output.ToString();
    }

    // The healths of the shown bricks of each row that the generator lays out at this score.
    static int[][] NewRows(int score)
    {
        Game.Score = score;
        // Rows already in play are skipped, so only the 100 new rows are returned, and only their
        // shown bricks count.
        int before = Program.Rows().Length;
        for (int i = 0; i < 100; i++)
        {
            BrickGenerator.GetInstance().CreateRow();
        }
        return Program.Rows().Skip(before).Select(r => r.children.Where(b => b.gameObject.activeSelf)
            .Select(b => b.GetComponent<Brick>().Health).ToArray()).ToArray();
    }

    [Fact]
    public void SceneStartShowsTheStoredBest()
    {
        PlayerPrefs.SetInt(Constants.HIGHSCORE, 7);
        Program.Load();
        Assert.Equal("7", UI.highScoreText.text);
        Assert.True(UI.fingerAnim.activeSelf);
    }

    [Fact]
    public void TapStartsTheRunOnce()
    {
        // Moving first puts the player at z 3, where the first killer then appears.
        Program.Event("move 3");
        Program.Event("tap");
        Assert.True(Game.GameStarted);
        Assert.Equal(5, Program.Rows().Length);
        Assert.Equal(3, Object.FindObjectOfType<KillerScript>().transform.position.z);
        Assert.False(UI.fingerAnim.activeSelf);
        Program.Event("hit");
        // A second tap after a hit leaves the score at 1 and lays out no more rows.
        Program.Event("tap");
        Assert.Equal(1, Game.Score);
        Assert.Equal(5, Program.Rows().Length);
    }

    [Fact]
    public void RowsAreLaidOutAheadOfThePlayer()
    {
        Program.Event("move 3");
        Program.Event("tap");
        // Five rows stand 7 apart; a full row's six bricks stand 2 apart from x -5 to 5.
        Assert.Equal(new float[] { 22, 29, 36, 43, 50 }, Program.Rows().Select(r => r.position.z));
        Transform full = Program.Rows().First(r => r.children.Count == 6);
        Assert.Equal(new float[] { -5, -3, -1, 1, 3, 5 }, full.children.Select(b => b.position.x));
    }

    [Fact]
    public void RowsFollowTheScore()
    {
        Program.Event("tap");
        int[][] ordinary = NewRows(0);
        Assert.All(ordinary, r => Assert.True(r.Length < 6 && r.All(h => h >= 1 && h <= 5)));
        Assert.Contains(ordinary, r => r.Length == 0);
        int[][] overFive = NewRows(6);
        // Past a score of 5 some rows hold only 10s, no row has more than two of them or any 20,
        // and at 11 a row of a single 20 appears.
        Assert.Contains(overFive, r => r.Length > 0 && r.All(h => h == 10));
        Assert.All(overFive, r => Assert.True(r.Count(h => h == 10) <= 2 && !r.Contains(20)));
        Assert.Contains(NewRows(11), r => r.SequenceEqual(new[] { 20 }));
    }

    [Fact]
    public void BrickShowsItsHealth()
    {
        Program.Event("tap");
        Brick brick = Nearest;
        brick.SetHealth(7);
        Assert.Equal("7", brick.GetComponentInChildren<TextMesh>().text);
        Assert.Equal((Color)ColorMaker.Instance.myColoresList[7], brick.GetComponent<Renderer>().material.color);
        // A negative health is ignored and the last one kept.
        brick.SetHealth(-1);
        Assert.Equal(7, brick.Health);
    }

    [Fact]
    public void KillerHitCountsOnTheNearestBrick()
    {
        Program.Event("tap");
        Program.Event("move 2");
        KillerScript killer = Object.FindObjectOfType<KillerScript>();
        Brick brick = Nearest;
        int health = brick.Health;
        Assert.Equal("pop", Output("hit").Trim());
        Assert.Equal(health - 1, brick.Health);
        Assert.Equal(1, Game.Score);
        Assert.False(killer.gameObject.activeSelf);
        // The killer that hit is switched off and a new one appears at the player's z of 2.
        Assert.Equal(2, Object.FindObjectOfType<KillerScript>().transform.position.z);
        Assert.Equal(0, Object.FindObjectsOfType<GameObject>().Single(g => g.name == "sparks").transform.position.z);
    }

    [Fact]
    public void OnlyAKillerInPlayHitsAndOnlyARowPasses()
    {
        Program.Event("tap");
        Brick brick = Nearest;
        int health = brick.Health;
        // A collision from the player, a hit from a killer not in play and a trigger from a
        // collider without the row tag must all change nothing.
        brick.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Program.player });
        Object.FindObjectOfType<KillerScript>().isInside = false;
        Program.Event("hit");
        Assert.Equal(health, brick.Health);
        Assert.Equal(0, Game.Score);
        Collider other = new GameObject("other").AddComponent<Collider>();
        Object.FindObjectOfType<BottomCollider>().gameObject.SendMessage("OnTriggerEnter", other);
        // A destroyed object equals null, so this checks that the other collider was not
        // destroyed.
        Assert.False(other == null);
        Assert.Equal(5, Program.Rows().Length);
    }

    [Fact]
    public void BrickAtHealthOneHidesWhenHit()
    {
        Program.Event("tap");
        Brick brick = Nearest;
        brick.SetHealth(1);
        Program.Event("hit");
        Assert.False(brick.gameObject.activeSelf);
    }

    [Fact]
    public void ScoreRaisesSpeedAndBest()
    {
        Game.IncreaseScore(1);
        Assert.Equal("1", UI.scoreText.text);
        // One point raises the speed to 11.51, compared to three decimals.
        Assert.Equal(11.51, Game.enemySpeed, 3);
        Assert.Equal("1", UI.highScoreText.text);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.HIGHSCORE, 0));
    }

    [Fact]
    public void SpeedStopsAtItsCapAndTheBestWaitsToBePassed()
    {
        PlayerPrefs.SetInt(Constants.HIGHSCORE, 5);
        Program.Load();
        Game.enemySpeed = 13.5f;
        Game.IncreaseScore(3);
        Assert.Equal(13.5f, Game.enemySpeed);
        Assert.Equal("5", UI.highScoreText.text);
        Assert.Equal(5, PlayerPrefs.GetInt(Constants.HIGHSCORE, 0));
    }

    [Fact]
    public void RowAtTheBottomIsReplacedBeyondTheLast()
    {
        Program.Event("tap");
        Transform first = Program.Rows()[0];
        Program.Event("pass");
        // The passed row is destroyed, so its transform compares equal to null, and the last row
        // now stands at 54, 7 past the one before it.
        Assert.True(first == null);
        Assert.Equal(new float[] { 26, 33, 40, 47, 54 }, Program.Rows().Select(r => r.position.z));
    }

    [Fact]
    public void CameraFollowsThePlayerAlongZ()
    {
        Camera.main.transform.position = new Vector3(4, 1, -10);
        Program.Event("move 7");
        // The camera takes the player's x of 0 and its z less 10, 7 - 10 = -3, while its y of 1
        // stays.
        Assert.Equal(new Vector3(0, 1, -3), Camera.main.transform.position);
    }

    [Fact]
    public void DeathReportsTheBestAndShowsTheEnd()
    {
        PlayerPrefs.SetInt(Constants.HIGHSCORE, 4);
        Program.Load();
        Program.Event("move 3");
        // The leaderboard stub prints its id and the stored best of 4.
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: 4", Output("die"));
        Assert.True(Game.particles.activeSelf);
        Assert.Equal(3, Game.particles.transform.position.z);
        Assert.True(UI.endPanel.activeSelf);
        Assert.True(Game.isDead);
    }

    [Fact]
    public void ContinueKeepsTheBestAndStartsAgain()
    {
        Program.Event("tap");
        Program.Event("hit");
        Program.Event("continue");
        Assert.True(GameController.fromContinue);
        Assert.Equal(0, Game.Score);
        Assert.Equal("1", UI.highScoreText.text);
        Assert.True(UI.fingerAnim.activeSelf);
        // After continue the reloaded scene shows the kept best of 1, the finger hint again and no
        // rows.
        Assert.Empty(Program.Rows());
    }
}
