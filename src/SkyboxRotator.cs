/*
 * Turns the current skybox material's _Rotation by RotationPerSecond over time while switched on.
 * Rotation starts off.
 */
using UnityEngine;

public class SkyboxRotator : MonoBehaviour {

    public float RotationPerSecond = 1.0f;

    private bool _rotate = false;

    protected void Update()
    {
        // Uses absolute Time.time, so resuming jumps straight to the angle for the current time.
        if (_rotate)
            RenderSettings.skybox.SetFloat("_Rotation", Time.time * RotationPerSecond);
    }

    public void ToggleSkyboxRotation()
    {
        _rotate = !_rotate;
    }
}
