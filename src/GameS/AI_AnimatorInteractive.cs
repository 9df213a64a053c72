/*
 * An AI interaction point that sets an animator bool while an AI uses it, and can slide the AI
 * into a set pose and back. OnInteractive disables the NavMeshAgent and remembers the start
 * position. With moveToPos it also turns off the collider and tweens the AI to interactivePos over
 * 0.3 seconds. Each OnInteractiveComplete clears the bool, returns the AI and restores movement,
 * then either asks for the next waypoint or gives the AI a follow target.
 */
using DG.Tweening;
using UnityEngine;

namespace GameS
{
    public class AI_AnimatorInteractive : AI_Interactive
    {
        public bool            moveToPos = true;
        public string          animationBool;
        public Transform       interactivePos;
        /// <summary>
        /// Written by OnInteractive and read by both completion methods, so a later actor on the
        /// same point overwrites it.
        /// </summary>
        private Vector3        startPos;
        
        public override void OnInteractive(GameObject actor)
        {
            AI_Object AI            = actor.GetComponent<AI_Object>();
            AI.data.navAgent.enabled= false;
            startPos                = actor.transform.position;

            AI.data.animatorController.SetBool(animationBool, true);

            if (moveToPos)
            {
                actor.GetComponent<Collider>().enabled = false;
                actor.transform.DOMove(interactivePos.position, 0.3f);
                actor.transform.DORotateQuaternion(interactivePos.rotation, 0.3f);
            }
        }

        public override void OnInteractiveComplete(GameObject actor)
        {
            AI_Object AI = actor.GetComponent<AI_Object>();
            AI.data.animatorController.SetBool(animationBool, false);
            
            if (moveToPos)
            {
                // The agent, the collider and the next-state call all wait until the return tween
                // finishes.
                actor.transform.DOMove(startPos, 0.3f).OnComplete(() =>
                {
                    AI.data.navAgent.enabled                = true;
                    actor.GetComponent<Collider>().enabled  = true;
                    AI.NextState(true);
                });
            }
            else
            {
                AI.data.navAgent.enabled = true;
                AI.NextState(true);
            }
        }

        /// <summary>
        /// Used by AI_Object.StartFollow when a target is spotted mid-interaction: instead of
        /// choosing a new waypoint, it sets the follow target once the AI is back.
        /// </summary>
        public override void OnInteractiveComplete(GameObject actor, Transform target)
        {
            AI_Object AI = actor.GetComponent<AI_Object>();
            AI.data.animatorController.SetBool(animationBool, false);
            
            if (moveToPos)
            {
                actor.transform.DOMove(startPos, 0.3f).OnComplete(() =>
                {
                    AI.data.navAgent.enabled = true;
                    actor.GetComponent<Collider>().enabled = true;


                    AI.data.followTarget    = target;
                    AI.data.isFollow        = true;
                });
            }
            else
            {
                AI.data.navAgent.enabled = true;

                AI.data.followTarget    = target;
                AI.data.isFollow        = true;
            }
        }
    }
}
