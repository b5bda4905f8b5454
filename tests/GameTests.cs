using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Plays the scenes as the example builds them, one line of input a frame; one class, so no two
// tests share the engine's static state at once
public class GameTests
{
    readonly StringWriter log = new StringWriter();
    readonly Game game;

    public GameTests()
    {
        Array.ForEach(Object.FindObjectsOfType<Transform>(), t => Object.Destroy(t.gameObject));
        Console.SetOut(log);
        Console.SetError(log);
        game = new Game();
        game.Frame("");
    }

    // Both players ready, then the frame that loads the gameplay and the one that starts it
    void Play()
    {
        game.Frame("Space Mouse0");
        game.Frame("");
        game.Frame("");
    }

    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);
    static Rigidbody[] Flying() => Object.FindObjectsOfType<Projectile>().Select(p => p.GetComponent<Rigidbody>()).ToArray();

    [Fact]
    public void TitleReadiesEachPlayerThenLoadsGameplayOnce()
    {
        Assert.Equal("Title | Player 1 Ready | Player 2: click", game.Frame("Space"));
        Assert.Equal("Title | Player 1 Ready | Player 2 Ready", game.Frame("Mouse0"));
        Engine.Frame(0.1f);
        Assert.Equal("Gameplay+Level-Robin", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Title");
        Engine.Frame(0.1f);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TimerCountsDownAtHalfSpeedAndEndsOnce()
    {
        Play();
        Assert.Contains("time 00:59", game.Frame("dt=2"));
        Assert.Equal(58.95f, TimerScript.remainingTime, 3);
        game.Timer.GainTime(10);
        game.Timer.LooseTime(4);
        Assert.Contains("time 01:04", game.Frame("dt=0"));

        TimerScript.remainingTime = 0.4f;
        Assert.Contains("game over off", game.Frame("dt=1"));
        Assert.Contains("game over on", game.Frame("dt=1"));
        game.Frame("dt=1");
        Assert.Equal(1, Count("Game Over"));
        Assert.Contains("Time's Up!", log.ToString());
    }

    [Fact]
    public void SecretEndingStrikesSilencesMusicAndHaltsTimer()
    {
        Play();
        Assert.Contains("music off | game over off | strike on", game.Frame("trigger"));
        game.Frame("dt=5");
        Assert.Equal(-100f, TimerScript.remainingTime);
        Assert.Equal(0, Count("Game Over"));
    }

    [Fact]
    public void KeysLoadTheClipOldestFirst()
    {
        Play();
        game.Frame("L");
        game.Frame("P");
        Assert.Contains("clip [Lettre Colis]", game.Frame(""));

        game.Turret.Letter = null;
        game.Frame("L");
        Assert.Contains("clip [Lettre Colis]", game.Frame(""));
        Assert.Contains("Prefab : \"Letter\" not found.", log.ToString());
    }

    [Fact]
    public void ClickFiresOldestAlongTheAimOncePerPress()
    {
        Play();
        game.Frame("aim=180 P");
        game.Frame("L");
        game.Frame("");
        game.Frame("Mouse0");
        Assert.Contains("clip [Lettre] | letters 0 packages 1", game.Frame("Mouse0"));
        Assert.Equal(-500f, Flying()[0].velocity.z, 3);
        Assert.Equal(0f, Flying()[0].velocity.x, 3);

        game.Frame("");
        Assert.Contains("clip [] | letters 1 packages 1", game.Frame("Mouse0"));
        Assert.Equal(-300f, Flying()[1].velocity.z, 3);
        Assert.Equal(1, Count("Package Sound"));
        Assert.Equal(1, Count("Letter Sound"));

        game.Frame("");
        game.Frame("Mouse0");
        Assert.Equal(2, Flying().Length);
        Assert.Contains("No ammo", log.ToString());
    }

    [Fact]
    public void ClickOnAimedAmmoBoxLoadsInsteadOfFiring()
    {
        Play();
        Assert.Contains("clip [Colis] | letters 0 packages 0 | cursor off | pickup Colis", game.Frame("aim=90 Mouse0"));
        Assert.Contains("cursor on", game.Frame("aim=0"));
    }

    [Fact]
    public void ProjectileFallsOnlyAfterCollisionUnlessSetAndExpires()
    {
        Play();
        game.Turret.Package.gravityBeforeCollision = true;
        game.Frame("L");
        game.Frame("P");
        game.Frame("Mouse0");
        game.Frame("");
        game.Frame("Mouse0");
        Assert.Contains("flying 2, 1 falling", game.Frame(""));
        Assert.Contains("flying 2, 2 falling", game.Frame("collide"));
        Assert.Contains("flying 0", game.Frame("dt=11"));
    }

    [Fact]
    public void AxisRollsTheWheel()
    {
        Play();
        Assert.Contains("wheel -45", game.Frame("Horizontal=0.5"));
    }
}
