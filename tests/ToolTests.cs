/*
 * Tests components placed on new objects in the empty scene the base class loads: SkyboxChanger,
 * SkyboxRotator and Player1. Each test sets the public fields the component needs, such as the
 * skybox list, the rotation speed or the player's meter text, limits and particle prefabs. Then it
 * calls the component's method or runs frames and checks RenderSettings.skybox, positions and the
 * meter text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests : GameTest
{
    [Fact]
    public void J14_DropdownChoiceBecomesTheSkyboxWithItsRotationReset()
    {
        GameObject menu = new GameObject("Skybox menu");
        // The dropdown shares the changer's object; value 1 picks Skyboxes[1].
        Dropdown dropdown = menu.AddComponent<Dropdown>();
        SkyboxChanger changer = menu.AddComponent<SkyboxChanger>();
        changer.Skyboxes = new[] { new Material(), new Material() };
        // The 45 is set first so that the reset to 0 can be seen.
        changer.Skyboxes[1].SetFloat("_Rotation", 45f);
        dropdown.value = 1;
        changer.ChangeSkybox();
        Assert.Same(changer.Skyboxes[1], RenderSettings.skybox);
        Assert.Equal(0f, RenderSettings.skybox.GetFloat("_Rotation"));
    }

    [Fact]
    public void J15_ToggledRotatorTurnsTheSkyboxWithTimeUntilToggledAgain()
    {
        RenderSettings.skybox = new Material();
        SkyboxRotator rotator = new GameObject("Skybox toggle").AddComponent<SkyboxRotator>();
        rotator.RotationPerSecond = 3f;
        rotator.ToggleSkyboxRotation();
        Game.Run(0.1f);
        // Rotation equals Time.time times 3, so it tracks total time rather than time since the
        // toggle.
        Assert.Equal(Time.time * 3f, RenderSettings.skybox.GetFloat("_Rotation"));
        rotator.ToggleSkyboxRotation();
        // The second toggle freezes the rotation at its current value.
        float stopped = RenderSettings.skybox.GetFloat("_Rotation");
        Game.Run(0.5f);
        Assert.Equal(stopped, RenderSettings.skybox.GetFloat("_Rotation"));
    }

    [Fact]
    public void J17_SecondControllerFallsMovesAndRunsItsSneezeCycle()
    {
        GameObject body = new GameObject("Player1");
        // It starts at y = 1 and is on the ground at y = 0 after 0.5 s.
        body.transform.position = new Vector3(0f, 1f, 0f);
        body.AddComponent<CharacterController>();
        Player1 player = body.AddComponent<Player1>();
        player.player1 = body;
        player.sneezeMeterText = new GameObject("Meter").AddComponent<Text>();
        player.sneezeMeterLimit = 1f;
        player.sneezeMeterNaturalSpeed = 0.1f;
        player.sneezeMeterSpaceSpeed = 2f;
        player.particle1 = Engine.Prefab("Particles 1");
        player.particle2 = Engine.Prefab("Particles 2");
        // The particles get colliders so that FindObjectsOfType<Collider> can count them once
        // spawned.
        player.particle1.AddComponent<Collider>();
        player.particle2.AddComponent<Collider>();
        Game.Run(0.5f);
        Assert.Equal(0f, body.transform.position.y);
        Game.Hold(KeyCode.UpArrow, 1f);
        // One second of Up moves z by 1, matching a speed of 1.
        Assert.Equal(1f, body.transform.position.z, 3);

        Game.Run(8f);
        // After 8 s at natural speed 0.1 the meter is no longer zero.
        Assert.NotEqual("0.00", player.sneezeMeterText.text);
        // A press halves the speed, holding keeps it halved, a frame with no button restores it.
        Input.SetKey(KeyCode.Space, true);
        Game.Run(0f);
        Assert.Equal(0.5f, player.currentSpeed);
        Game.Run(0f);
        Assert.Equal(0.5f, player.currentSpeed);
        Input.SetKey(KeyCode.Space, false);
        Game.Run(0f);
        Assert.Equal(1f, player.currentSpeed);

        // Holding Space for 1 s at space speed 2 reaches the limit of 1 and empties the meter.
        Game.Hold(KeyCode.Space, 1f);
        Assert.Equal("0.00", player.sneezeMeterText.text);
        // Reaching the limit while held ends the slowdown too.
        Assert.Equal(1f, player.currentSpeed);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Collider>());
        Game.Run(1.6f);
        // No particles at once; two appear within 1.6 s, are gone 5.2 s later, and only after
        // another 7 s does the meter start to fill again.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Collider>().Length);
        Game.Run(5.2f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Collider>());
        Assert.Equal("0.00", player.sneezeMeterText.text);
        Game.Run(7f);
        Assert.NotEqual("0.00", player.sneezeMeterText.text);
    }
}
