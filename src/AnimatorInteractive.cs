/*
 * Toggles the animator bool isOpened on every use, switching between open and closed animation
 * states.
 */
using UnityEngine;

[RequireComponent(typeof(AnimatorController))]
public class AnimatorInteractive : InteractiveObject
{
    private AnimatorController animatorController;
    private bool isOpened;
    
    public override void Start()
    {
        // Base Start registers OnInteractive with OnUse, so skipping it leaves uses unhandled.
        base.Start();
        animatorController          = GetComponent<AnimatorController>();
    }

    public override void OnInteractive(GameObject actor)
    {
        isOpened = !isOpened;
        animatorController.SetBool("isOpened", isOpened);
    }
}
