/*
 * Drives the example game line by line and checks its summary lines, the static timer and the
 * captured log. The constructor removes the active objects an earlier test left, sends standard
 * output and error to one writer so Debug messages can be matched, and builds a fresh Game, which
 * reloads the Title scene. Play readies both players and runs frames until the gameplay behaviours
 * have started; later lines advance 0.1 seconds unless they set dt.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Plays the example's scenes; one class, as the engine's state is static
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
    }

    void Lines(params string[] lines) => Array.ForEach(lines, line => game.Frame(line));
    // Both players ready, the frame that loads the gameplay and the one that starts it
    void Play() => Lines("Space Mouse0", "", "");

    /// <summary>
    /// Inactive prefabs are not found, so this counts clones only.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);

    [Fact]
    public void TitleReadiesEachPlayerThenLoadsGameplayOnce()
    {
        Assert.Equal("Title | Player 1 Ready | Player 2: click", game.Frame("Space"));
        Assert.Equal("Title | Player 1 Ready | Player 2 Ready", game.Frame("Mouse0"));
        // Calls the engine directly, so Game never builds gameplay and the reloaded title can be
        // checked alone.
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
        // The third Play frame took 0.1 at half speed and dt=2 takes 1: 60 - 0.05 - 1 = 58.95.
        Assert.Equal(58.95f, TimerScript.remainingTime, 3);
        game.Timer.GainTime(10);
        game.Timer.LooseTime(4);
        // 58.95 + 10 - 4 = 64.95.
        Assert.Contains("time 01:04", game.Frame("dt=0"));

        TimerScript.remainingTime = 0.4f;
        // 0.5 per frame passes zero on the first, yet only one Game Over appears.
        Lines("dt=1", "dt=1", "dt=1");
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
        Lines("L", "P");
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
        Lines("aim=180 P", "L", "", "Mouse0");
        // Mouse0 still held from the last line is not a new press, so only the package, loaded
        // first, is thrown; aim 180 gives direction (0, 0, -1) and power 500 gives z -500.
        Assert.Contains("clip [Lettre] | letters 0 packages 1", game.Frame("Mouse0"));
        Assert.Equal(-500f, Object.FindObjectsOfType<Rigidbody>()[0].velocity.z, 3);

        game.Frame("");
        Assert.Contains("clip [] | letters 1 packages 1", game.Frame("Mouse0"));
        Assert.Equal(-300f, Object.FindObjectsOfType<Rigidbody>()[1].velocity.z, 3);
        Assert.Equal(1, Count("Package Sound"));
        Assert.Equal(1, Count("Letter Sound"));

        Lines("", "Mouse0");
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
        // Set on the prefab, the flag reaches each later clone through the member copy.
        game.Turret.Package.gravityBeforeCollision = true;
        Lines("L", "P", "Mouse0", "", "Mouse0");
        Assert.Contains("flying 2, 1 falling", game.Frame(""));
        Assert.Contains("flying 2, 2 falling", game.Frame("collide"));
        Assert.Contains("flying 0", game.Frame("dt=11"));
    }

    [Fact]
    public void AxisRollsTheWheel()
    {
        Play();
        // 0.5 of MaxSteering 90 gives a roll of -45.
        Assert.Contains("wheel -45", game.Frame("Horizontal=0.5"));
    }
}
