/*
 * Swaps the scene skybox to the material picked in this object's Dropdown and resets its rotation
 * to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkyboxChanger : MonoBehaviour {
    public Material[] Skyboxes;

    private Dropdown _dropdown;

    public void Awake() {
        _dropdown = GetComponent<Dropdown>();
    }

    public void ChangeSkybox() {
        RenderSettings.skybox = Skyboxes[_dropdown.value];
        RenderSettings.skybox.SetFloat("_Rotation", 0);
    }
}   
