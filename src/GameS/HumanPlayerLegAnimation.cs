/*
 * Sets the weight of animator layer 2 to zero whenever the state carrying this behaviour exits,
 * which switches that layer off.
 */
using UnityEngine;

namespace GameS
{
    public class HumanPlayerLegAnimation : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetLayerWeight(2, 0f);
        }
    }
}
