/*
 * Returns control to the player when the animator leaves the stand-up state, by re-enabling what
 * the ragdoll turned off.
 */
using UnityEngine;

namespace GameS
{
    public class RagdollStandUpAnimation : StateMachineBehaviour
    {
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetComponent<PlayerRagdoll>().ChangeComponentsActive(true);

        }
    }
}
