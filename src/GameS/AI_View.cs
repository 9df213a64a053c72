/*
 * Relays detection events to the AI_Object on the same object and ignores them during a grab. The
 * AI reference is fetched again every frame.
 */
using UnityEngine;
using DG.Tweening;

namespace GameS
{
    public class AI_View : MonoBehaviour
    {
        private AI_Object AI;
        public bool isFollow;

        private void Update()
        {
            InitComponents();
        }

        private void InitComponents()
        {
            AI = GetComponent<AI_Object>();
        }
        
        public void DetectTarget(Transform target)
        {
            if (!AI.data.isGrabing)   AI.StartFollow(target);
        }

        public void RemoveTarget()
        {
            if (!AI.data.isGrabing)   AI.EndFollow();
        }
    }
}
