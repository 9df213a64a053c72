/*
 * Applies the saved motion blur choice to this volume's profile once, in Awake; a later change
 * shows only on a volume that wakes afterwards.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace GameS
{
    [RequireComponent(typeof(PostProcessVolume))]
    public class PostProcessingSettingsManager : MonoBehaviour
    {
        private void Awake()
        {
            GetComponent<PostProcessVolume>().profile.TryGetSettings(out MotionBlur motionBlur);
            motionBlur.active = GameSettingsManager.isMotionBlur;
        }
    }
}
