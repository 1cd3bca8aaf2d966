using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the stand-in's state is static, so the tests run one at a time.
public class ScriptTests
{
    /// <summary>
    /// Static, so LayOut is subscribed once per run; in the instance constructor each test would
    /// add another handler, and every later load would lay the level out again and duplicate its
    /// objects.
    /// </summary>
    static ScriptTests() => SceneManager.sceneLoaded += Host.LayOut;

    /// <summary>
    /// xUnit builds a new instance per test, so each test starts on a fresh Tutorialpt1 where no
    /// frame, and so no Start, has run yet.
    /// </summary>
    public ScriptTests() => SceneManager.LoadScene("Tutorialpt1");

    /// <summary>
    /// Looked up by name on every use, so after a reload these reach the new player rather than a
    /// removed one.
    /// </summary>
    static GameObject player => GameObject.Find("player");
    static Rigidbody2D body => player.GetComponent<Rigidbody2D>();
    static bettermovement movement => player.GetComponent<bettermovement>();

    /// <summary>
    /// Zeroes velocity as well, so the next frame starts at rest; y 0.5 rests the 1-high player on
    /// col's top at 0, and y 2.5 rests it on a top at 2.0.
    /// </summary>
    static void Put(float x, float y)
    {
        player.transform.position = new Vector3(x, y, 0);
        body.velocity = new Vector2(0, 0);
    }

    /// <summary>
    /// Each empty step is one 0.02-second frame, so Run(15) covers 0.3 seconds.
    /// </summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Step("");
        }
    }

    // A dash needs a landing before it.
    static void DashFromTheAir(string line)
    {
        Put(0, 0.5f);
        Host.Step("");
        // At y 3 the player's bottom is 2.5 above col, so the given line runs with the player in
        // the air.
        Put(0, 3);
        Host.Step(line);
    }

    static void OutOfCannon()
    {
        DashFromTheAir("Dash=1");
        Run(15);
    }

    [Fact]
    public void PlayOpensTheFirstLevel()
    {
        SceneManager.LoadScene("startmenu");
        Host.Step("");
        Host.Step("click");
        Assert.Equal("Tutorialpt1", SceneManager.GetActiveScene().name);
        Assert.NotNull(player);
    }

    [Fact]
    public void RunsAtSpeedOnTheGroundAndSlowerInTheAir()
    {
        Put(0, 0.5f);
        Host.Step("Horizontal=1");
        Assert.Equal(5, body.velocity.x);
        Put(0, 3);
        Host.Step("Horizontal=-1");
        Assert.Equal(-3.25f, body.velocity.x, 4);
    }

    [Fact]
    public void JumpsOnlyFromTheGroundAndSendsUpdateToAPlatform()
    {
        Put(0, 3);
        movement.jumpHeight = 20;
        Host.Step("Jump=1");
        // One frame of gravity alone gives -9.81 times 2 times 0.02, about -0.39.
        Assert.True(body.velocity.y < 0);
        Put(0, 0.5f);
        Host.Step("Jump=1");
        // The range allows for that frame's gravity: 15 - 0.39, about 14.61, is still above 14.5.
        Assert.InRange(body.velocity.y, 14.5f, 15);
        Put(12, 2.5f);
        Host.Step("Jump=1");
        Assert.InRange(body.velocity.y, 19.5f, 20);
    }

    [Fact]
    public void DashesOnceOutOfTheCannonInTheAir()
    {
        Put(0, 0.5f);
        Host.Step("Dash=1");
        Assert.Equal("incannon", player.GetComponent<SpriteRenderer>().sprite.name);
        // Each case reloads the level, so every dash starts from a fresh player, and the vectors
        // must match exactly.
        foreach (var (line, velocity) in new[] { ("Dash=1", new Vector2(0, 35)), ("Dash=1,Jump=1", new Vector2(40, 35)), ("Horizontal=1,Dash=1", new Vector2(40, 0)) })
        {
            SceneManager.LoadScene("Tutorialpt1");
            DashFromTheAir(line);
            Assert.Equal(velocity, body.velocity);
        }
        Assert.Equal("outofcannon", player.GetComponent<SpriteRenderer>().sprite.name);
        Run(15);
        Assert.Equal(new Vector2(0, 0), body.velocity);
        Assert.Equal(2, body.gravityScale);
        Host.Step("Horizontal=1,Dash=1");
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void ResetCannonFallsBackOntoThePlayer()
    {
        Host.Step("Reset cannon=1");
        Assert.Null(GameObject.Find("resetcannon(Clone)"));
        OutOfCannon();
        Put(0, 0.5f);
        Host.Step("Reset cannon=1");
        var cannon = GameObject.Find("resetcannon(Clone)");
        // Going from 11.5 to 11.4 is a drop of 0.1 in one 0.02-second frame.
        Assert.Equal(11.5f, cannon.transform.position.y);
        Host.Step("");
        Assert.Equal(11.4f, cannon.transform.position.y, 4);
        Run(100);
        Assert.Equal("incannon", player.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(GameObject.Find("resetcannon(Clone)"));
    }

    [Fact]
    public void SlidesDownAndJumpsOffTheWall()
    {
        OutOfCannon();
        // The wall spans x 47.5 to 48.5, so the player at 47, spanning 46.5 to 47.5, just touches
        // it.
        Put(47, 3);
        body.velocity = new Vector2(0, -20);
        Host.Step("");
        Assert.InRange(body.velocity.y, -5.5f, -5);
        Host.Step("Jump=1");
        Assert.Equal(-15, body.velocity.x);
        Put(47, 3);
        Host.Step("Jump=1");
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Put(3, 7);
        Host.Step("");
        var position = player.transform.position;
        Assert.Equal(new Vector3(position.x, position.y, -10), GameObject.Find("camera").transform.position);
    }

    [Fact]
    public void ConveyorAddsToTheRunWhileThePlayerIsOnIt()
    {
        Put(6, 2.5f);
        Run(2);
        Assert.Equal(3, body.velocity.x);
        Put(0, 0.5f);
        Run(2);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void JumpPadRaisesTheJumpUntilThePlayerLeaves()
    {
        Put(12, 2.5f);
        Host.Step("");
        Assert.Equal(20, movement.jumpHeight);
        Host.Step("Jump=1");
        Assert.InRange(body.velocity.y, 19.5f, 20);
        Assert.Equal(15, movement.jumpHeight);
    }

    [Fact]
    public void FallingPlatformFallsWithThePlayerUntilItReachesCol()
    {
        var platform = GameObject.Find("fallingplat");
        Put(18, 3.5f);
        Run(10);
        Assert.True(platform.transform.position.y < 2.5f);
        // 0.75 is the platform's half height of 0.25 plus the player's 0.5, so the player stands
        // on it.
        Assert.Equal(platform.transform.position.y + 0.75f, player.transform.position.y, 3);
        Assert.False(platform.GetComponent<BoxCollider2D>().isTrigger);
        Run(20);
        Assert.True(platform.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(0, body.velocity.y);
    }

    [Fact]
    public void MovingPlatformTurnsBackOrWaitsForThePlayer()
    {
        var platform = GameObject.Find("moveingplatform").GetComponent<Rigidbody2D>();
        Run(75);
        Assert.Equal(new Vector2(2, 0), platform.velocity);
        Host.Step("");
        Assert.Equal(new Vector2(-2, 0), platform.velocity);
        var lift = GameObject.Find("lift");
        Assert.Equal(new Vector2(0, 0), lift.GetComponent<Rigidbody2D>().velocity);
        Put(34, 2.5f);
        Host.Step("");
        Assert.Equal(new Vector2(0, 1), lift.GetComponent<Rigidbody2D>().velocity);
        Run(80);
        Put(platform.transform.position.x, 2.75f);
        Host.Step("Jump=1");
        Run(70);
        Assert.Equal(new Vector2(2, 0), platform.velocity);
    }

    [Fact]
    public void StartTriggerStartsItsPlatform()
    {
        var lift = GameObject.Find("lift").GetComponent<Rigidbody2D>();
        // The trigger spans x 29.5 to 30.5 and y 0 to 2, so the player at (30, 0.5) overlaps it.
        Put(30, 0.5f);
        Host.Step("");
        Assert.Equal(new Vector2(0, 1), lift.velocity);
        Put(0, 0.5f);
        Run(29);
        Put(30, 0.5f);
        Run(76);
        Assert.Equal(new Vector2(0, 1), lift.velocity);
    }

    [Fact]
    public void SpikeStopsBackAtItsStartWhenItReachesCol()
    {
        var spike = GameObject.Find("spike");
        Run(50);
        Assert.True(spike.transform.position.y < 4);
        Run(100);
        // After 150 frames, 3 seconds, the spike must be back exactly at its layout point with no
        // velocity.
        Assert.Equal(new Vector3(40, 5, 0), spike.transform.position);
        Assert.Equal(new Vector2(0, 0), spike.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void KillZoneReloadsTheLevel()
    {
        var before = player;
        Put(-15, 0.5f);
        Host.Step("");
        Assert.NotSame(before, player);
        Assert.Equal(new Vector3(0, 3, 0), player.transform.position);
    }

    [Fact]
    public void ExitLoadsTheNextLevel()
    {
        Put(56, 0.5f);
        Host.Step("");
        Assert.Equal("Tutorialpt2", SceneManager.GetActiveScene().name);
    }
}
