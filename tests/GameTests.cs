/*
 * Xunit tests run the game frame by frame through Program.Start and Program.Play, then check
 * positions, counts, the Describe line and PlayerPrefs. The constructor restarts the outdoor scene
 * and clears saved floats before each test. A round chains steps that must come in order: walk
 * through the door and wait for the first chicken at the hay, bark until it burns, hold fire until
 * five bones lie in the scene, then walk until the outdoor scene is back. Play counts frames begun
 * indoors in indoorFrames, which the score tests compare with the saved time.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: the tests share one class and run in turn.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this starts at 0. Adding the build index (0 or 1)
    /// before each frame counts the frames that begin indoors, including the one that loads the
    /// outdoor scene.
    /// </summary>
    int indoorFrames;

    public GameTests()
    {
        Program.Start();
        PlayerPrefs.DeleteAll();
    }

    // Plays frames one at a time, at most frames of them, until done holds.
    void Play(float horizontal, float vertical, float fire, int frames, Func<bool> done = null)
    {
        // done is checked before each frame, so a condition that already holds plays no frame.
        for (int i = 0; i < frames && done?.Invoke() != true; i++)
        {
            indoorFrames += Scene();
            Program.Play(horizontal, vertical, fire, 1);
        }
    }

    static int Scene() => SceneManager.GetActiveScene().buildIndex;
    static Transform Find(string name) => GameObject.Find(name).transform;
    static int Count(string name) => Engine.scene.Count(go => go.name == name);
    static float Distance(Vector2 a, Vector2 b) => new System.Numerics.Vector2(a.x - b.x, a.y - b.y).Length();

    // The first chicken then waits at the hay, 5 above the dog.
    void EnterIndoors()
    {
        // 81 frames are enough to load Indoors, and 200 idle frames then let the chicken walk from
        // (-4, 0) to the hay.
        Play(1, 0, 0, 81);
        Play(0, 0, 0, 200);
    }

    void BarkUntilAChickenBurns()
    {
        int bones = Count("bone");
        // Compares with the count taken before, so it stops at a new bone even when bones already
        // lie in the scene.
        Play(0, 0, 1, 100, () => Count("bone") > bones);
    }

    void PlayRound(int idleFrames)
    {
        EnterIndoors();
        Play(0, 0, 0, idleFrames);
        BarkUntilAChickenBurns();
        Play(0, 0, 0, 400);
        Play(0, 0, 1, 500, () => Count("bone") == 5);
        Play(0, 1, 0, 135);
        // Each walk ends once scene 0 is loaded; if the first got there, the second plays no
        // frame.
        Play(-1, 0, 0, 100, () => Scene() == 0);
        Play(1, 0, 0, 200, () => Scene() == 0);
        // One more frame sends Start to the new outdoor scene's objects.
        Play(0, 0, 0, 1);
    }

    [Fact]
    public void DogRunsWithTheAxesAndFacesItsWay()
    {
        Play(-1, 0, 0, 20);
        Play(0, 1, 0, 20);
        Assert.Contains("running True facing left | dog (-1, 1)", Program.Describe());
        Play(0, 0, 0, 1);
        Assert.Contains("running False facing left", Program.Describe());
        Play(1, 0, 0, 1);
        Assert.Contains("running True facing right", Program.Describe());
    }

    [Fact]
    public void BarkSendsAChickenAwayForEscapeTimeThenBackToTheHay()
    {
        EnterIndoors();
        var chicken = Find("chicken");
        Vector2 hay = chicken.position;
        Find("dog").position = new Vector2(-5, 7); // no escape from here reaches the flame
        Play(0, 0, 1, 1);
        Assert.Equal(0.1f, Distance(hay, chicken.position), 3);
        Assert.True(chicken.position.x > hay.x);
        Play(0, 0, 0, 400);
        Assert.True(Distance(hay, chicken.position) < 0.05f);
    }

    [Fact]
    public void ChickenWalksToTheHayAndStops()
    {
        Play(1, 0, 0, 82);
        var chicken = Find("chicken");
        // Indoors loads at the end of frame 81, so frame 82 is the chicken's first, and in it the
        // chicken has moved 0.05.
        Assert.Equal(0.05f, Distance(new Vector2(-4, 0), chicken.position), 3);
        Play(0, 0, 0, 200);
        Vector2 stop = chicken.position;
        Play(0, 0, 0, 10);
        Assert.Equal(stop, (Vector2)chicken.position);
        Assert.True(Distance(Find("hay").position, stop) < 0.05f);
    }

    [Fact]
    public void BurntChickenLeavesABoneAndBringsFourMore()
    {
        EnterIndoors();
        var chicken = Find("chicken");
        BarkUntilAChickenBurns();
        Assert.Equal((Vector2)chicken.position, (Vector2)Find("bone").position);
        Assert.Equal(new[] { new Vector2(11, -9), new Vector2(-9, -7), new Vector2(6, 2), new Vector2(4, -4) },
            Engine.scene.Where(go => go.name == "chicken").Select(go => (Vector2)go.transform.position));
    }

    [Fact]
    public void FiveBonesEndTheRoundAndSaveItsTime()
    {
        PlayRound(0);
        Assert.Equal(0, Scene());
        // The score is indoor frames times 0.01, so 1500 frames give 15.
        Assert.Equal(indoorFrames * Time.deltaTime, PlayerPrefs.GetFloat("lastScore"), 3);
    }

    [Fact]
    public void DogWalkingIntoTheDoorEntersTheIndoorRound()
    {
        Play(1, 0, 0, 81);
        Assert.Equal(1, Scene());
    }

    [Fact]
    public void TextShowsTheFasterRoundAsHighScoreAndTheLastTime()
    {
        PlayerPrefs.SetFloat("lastScore", 99);
        Engine.Add(GameObject.Find("text")); // enabled with no high score saved
        Assert.Equal(99, PlayerPrefs.GetFloat("highScore"));
        PlayRound(0);
        float fast = PlayerPrefs.GetFloat("lastScore");
        PlayRound(300);
        float slow = PlayerPrefs.GetFloat("lastScore");
        Assert.True(slow > fast);
        Assert.EndsWith($"text \"{fast}  {slow}\"", Program.Describe());
    }

    [Fact]
    public void BarkMissesChickensOutOfRange()
    {
        EnterIndoors();
        var chicken = Find("chicken");
        Vector2 atHay = chicken.position;
        // The chicken at the hay (0, 6) is 7 away, beyond the bark's 5.5 reach.
        Find("dog").position = new Vector2(0, -1);
        Play(0, 0, 1, 10);
        Assert.Equal(atHay, (Vector2)chicken.position);
    }

    [Fact]
    public void ChickensLeaveBonesAndOnlyTheFirstDeathBringsChickens()
    {
        EnterIndoors();
        BarkUntilAChickenBurns();
        Find("bone").position = Find("hay").position;
        Play(0, 0, 0, 400);
        Assert.Equal(1, Count("bone"));
        Assert.Equal(0, Find("dog").GetComponent<Character>().bones);
        BarkUntilAChickenBurns();
        Assert.True(Count("bone") > 1);
        // The first chicken and the four spawned, each alive or a bone, make five, so the second
        // burn spawned none.
        Assert.Equal(5, Count("chicken") + Count("bone"));
    }
}
