/*
 * While toggled on, sets the skybox angle each frame to Time.time times RotationPerSecond, an
 * absolute angle rather than an accumulated one.
 */
using UnityEngine;

public class SkyboxRotator : MonoBehaviour {
    public float RotationPerSecond = 1;

    private bool _rotate;

	protected void Update () {
        if(_rotate) { 
            RenderSettings.skybox.SetFloat("_Rotation", Time.time * RotationPerSecond);
        }
	}

    public void ToggleSkyboxRotation() {
        _rotate = !_rotate;
    }
}
