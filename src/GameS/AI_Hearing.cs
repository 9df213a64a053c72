/*
 * Raises a worry level on each sound passed to Hear. Closer sounds add more, and sounds beyond
 * hearingRadius subtract. Reaching 10 resets the level, sends the AI_Object to the sound and plays
 * a hearing clip.
 */
using UnityEngine;

namespace GameS
{
    public class AI_Hearing : MonoBehaviour
    {
        /// <summary>
        /// Holds the last instance to run Awake.
        /// </summary>
        public static AI_Hearing Instance;

        public AI_HearingData data;

        private AI_Audio _audio;

        private void Awake()
        {
            Instance = this;
            data.AI = GetComponent<AI_Object>();
            _audio = GetComponent<AI_Audio>();
        }

        public void Hear(Vector3 position)
        {
            // With hearingRadius 8, a sound 3 units away adds 5, so two such sounds reach 10.
            data.worryLevel += data.hearingRadius - Vector3.Distance(transform.position, position);
            
            if (data.worryLevel >= 10)
            {
                data.worryLevel = 0f;
                data.AI.Move(position, true);
                _audio.PlayHear();
            } 
        }

        /// <summary>
        /// Skips the worry check and reacts at once.
        /// </summary>
        public void Move(Vector3 position)
        {
            data.AI.Move(position, true);
            _audio.PlayHear();
        }

        public bool InDistance(Vector3 position)
        {
            if (Vector3.Distance(this.transform.position, position) <= data.hearingRadius)
                return true;

            return false;
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(this.transform.position, data.hearingRadius);
        }
    }
}
