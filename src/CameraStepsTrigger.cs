/*
 * Passes the OnStep message on to StepsAudio so that a footstep plays.
 */
using UnityEngine;

public class CameraStepsTrigger : MonoBehaviour
{
    public StepsAudio stepsAudio;
    
    private void OnStep() => stepsAudio.FootSteps();
}
