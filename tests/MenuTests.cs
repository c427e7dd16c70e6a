/*
 * Exercises the menu and end screen by loading a scene by index, pressing keys through Game and
 * checking LevelManager, Restart and Engine.SceneIndex. The end-screen tests set HealthUI.lost and
 * Player._score before Engine.Load(2) and run one frame, so the screen reads those statics as it
 * starts. The menu tests check which press changes scene and which press only quits.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_StartShowsTheTutorialAndALaterPressLoadsTheRound()
    {
        Engine.Load(0);
        LevelManager menu = Find<LevelManager>();
        Game.Hold(KeyCode.UpArrow, 0f);
        Game.Hold(KeyCode.Space, 0f);
        // The first Space after Up does not load a round: it shows the tutorial sprite and hides
        // every main-menu button.
        Assert.Same(menu.sprites, menu.image.sprite);
        Assert.All(menu.MainMenu, button => Assert.False(button.activeSelf));
        Game.Run(0.3f);
        Game.Hold(KeyCode.Space, 0f);
        // A press 0.3 s after the tutorial appears still leaves scene 0; only a further press 0.3
        // s later loads scene 1.
        Assert.Equal(0, Engine.SceneIndex);
        Game.Run(0.3f);
        Game.Hold(KeyCode.Space, 0f);
        Assert.Equal(1, Engine.SceneIndex);
    }

    [Fact]
    public void J2_QuitOnTheMenuEndsTheProgram()
    {
        Engine.Load(0);
        Game.Hold(KeyCode.DownArrow, 1f);
        // Moving the selection onto quit must not quit by itself; only the Space press does.
        Assert.False(Engine.HasQuit);
        Game.Hold(KeyCode.Space, 0f);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void J13_LostEndScreenShowsTheScoreAndRestartStartsANewRound()
    {
        HealthUI.lost = true;
        Player._score = 3;
        Engine.Load(2);
        Game.Run(0f);
        Restart restart = Find<Restart>();
        AudioSource audio = restart.GetComponent<AudioSource>();
        Assert.Equal("You ran out of health. \nYou infected 3 bullies!", restart._score.text);
        Assert.Same(restart.loseClip, audio.clip);
        Assert.Equal(1, audio.timesPlayed);
        // Down for 0.5 s then Space restarts, and the asserts show the restart also resets health
        // to 100, score to 0 and lost to false.
        Game.Hold(KeyCode.DownArrow, 0.5f);
        Game.Hold(KeyCode.Space, 0f);
        Assert.Equal(1, Engine.SceneIndex);
        Assert.Equal(100, Player._currentHealth);
        Assert.Equal(0, Player._score);
        Assert.False(HealthUI.lost);
    }

    [Fact]
    public void J13_WonEndScreenHasItsOwnTextAndClip()
    {
        HealthUI.lost = false;
        Player._score = 2;
        Engine.Load(2);
        Game.Run(0f);
        Restart restart = Find<Restart>();
        Assert.Equal("You showed them who's the boss. \nYou infected 2 bullies!", restart._score.text);
        Assert.Same(restart.winClip, restart.GetComponent<AudioSource>().clip);
    }
}
