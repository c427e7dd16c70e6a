/*
 * Drives the player in scene 1 with held keys and timed frames, checking movement, the sneeze
 * action, bully damage and the HUD. Bullies here are tagged spheres made with Body, moved in and
 * out of reach between frames. Particle colliders are found by their Sneeze tag, so a count taken
 * after time has run shows what was spawned or destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    static Collider[] Sneezes() => UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.CompareTag("Sneeze")).ToArray();

    [Fact]
    public void J3_PlayerRunsAlongTheAxesFacingTheMovementAndIdlesWhenStill()
    {
        Engine.Load(1);
        Player player = Find<Player>();
        Input.SetKey(KeyCode.RightArrow, true);
        Game.Run(1f);
        // One second of Right gives x = 4, so the player moves 4 units per second and faces yaw 90
        // along +x.
        Assert.Equal(4f, player.transform.position.x, 3);
        Assert.Equal(90f, player.transform.eulerAngles.y, 3);
        Assert.Equal("cycle_run", player.GetComponent<Animator>().lastPlayed);
        Input.SetKey(KeyCode.RightArrow, false);
        // A zero-length frame with no key held is enough to switch the animation back to idle.
        Game.Run(0f);
        Assert.Equal("idle", player.GetComponent<Animator>().lastPlayed);
    }

    [Fact]
    public void J4_SneezeEmptiesTheMeterSpawnsParticlesAndRefillsThreeSecondsLater()
    {
        Engine.Load(1);
        Player player = Find<Player>();
        player.transform.position = new Vector3(1f, 0f, 2f);
        Game.Hold(KeyCode.LeftControl, 0f);
        Assert.Equal("sneeze", player.GetComponent<Animator>().lastPlayed);
        Assert.Same(player.sneezeSound, player.playerAudioSource.clip);
        Assert.Equal(1, player.playerAudioSource.timesPlayed);
        Assert.Equal("0.00", player.sneezeMeterText.text);
        Assert.Equal(2, Sneezes().Length);
        // Both particles spawn 0.366 above the player: (1, 0, 2) becomes (1, 0.366, 2).
        Assert.All(Sneezes(), s => Assert.Equal(new Vector3(1f, 0.366f, 2f), s.transform.position));
        // After 3.1 s the meter is back at 3.00 and both particles are gone.
        Game.Run(3.1f);
        Assert.Equal("3.00", player.sneezeMeterText.text);
        Assert.Empty(Sneezes());
        Game.Hold(KeyCode.RightArrow, 0.1f);
        Assert.Equal("idle", player.GetComponent<Animator>().lastPlayed);
    }

    [Fact]
    public void J5_ABullyBumpCostsTenHealthAtMostOnceASecondAndNeverBelowZero()
    {
        Engine.Load(1);
        // More than a second passes before the first bump, so the once-a-second limit cannot block
        // it.
        Game.Run(1.1f);
        Transform bully = Body("Bully", Vector3.zero).transform;
        Game.Run(0f);
        Assert.Equal(90, Player._currentHealth);
        bully.position = new Vector3(3f, 0f, 0f);
        Game.Run(0f);
        bully.position = Vector3.zero;
        // Leaving and touching again within the same second costs nothing: health stays at 90.
        Game.Run(0f);
        Assert.Equal(90, Player._currentHealth);
        Player._currentHealth = 5;
        bully.position = new Vector3(3f, 0f, 0f);
        // At 5 health a bump after 1.1 s would give -5; it is held at 0.
        Game.Run(1.1f);
        bully.position = Vector3.zero;
        Game.Run(0f);
        Assert.Equal(0, Player._currentHealth);
    }

    [Fact]
    public void J6_HudShowsHealthAndScoreAndZeroHealthLosesTheRound()
    {
        Engine.Load(1);
        Game.Run(0f);
        HealthUI hud = Find<HealthUI>();
        Player._currentHealth = 50;
        Player._score = 5;
        Game.Run(0f);
        // Health 50 gives a fill of 0.5 and "50%", i.e. health divided by 100.
        Assert.Equal(0.5f, hud.healthBar.fillAmount);
        Assert.Equal("50%", hud.healthText.text);
        Assert.Equal("2", hud.infected.text);
        Assert.Equal(1, Engine.SceneIndex);
        Player._currentHealth = 0;
        // One frame at zero health sets lost and loads the end screen, scene 2.
        Game.Run(0f);
        Assert.True(HealthUI.lost);
        Assert.Equal(2, Engine.SceneIndex);
    }
}
