/*
 * Watches for a "Player"-tagged collider inside this object's trigger and checks for a clear line
 * of sight to it with a raycast. When the player is seen, it sets data.isTarget, passes the
 * player's transform to the AI_View found in its parents, and starts a countdown coroutine. The
 * coroutine removes the target about seven seconds after isTarget was last true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameS
{
    public class AI_Eyes : MonoBehaviour
    {
        public AI_EyesData data;

        private void Start()
        {
            InitComponents();
        }

        private void InitComponents()
        {
            // Searches this object and its parents, so the eyes can sit on a child trigger under
            // the AI_View.
            data.view = GetComponentInParent<AI_View>();
        }

        private void OnTriggerStay(Collider collider)
        {
            if (collider.gameObject.tag == "Player")
            {
                if (Obstacle(collider.transform.position, collider.gameObject))
                {
                    Debug.LogError("УУУУ ПЕЗДА ТЕБЕ");
                    data.isTarget = true;
                    data.view.DetectTarget(collider.transform);
                    StartCoroutine(ICheckTargetView());
                }
                else
                    data.isTarget = false;
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            if (collider.gameObject.tag == "Player")
                data.isTarget = false;
        }

        private bool Obstacle(Vector3 position, GameObject _object)
        {
            bool result = false;

            RaycastHit hit;

            // The direction is not normalized and no maximum distance is given, so the ray's
            // length is unbounded and its first hit decides the result.
            if (Physics.Raycast(this.transform.position, position - this.transform.position, out hit))
            {
                Debug.DrawLine(this.transform.position, hit.point, Color.red, 10f);

                Debug.Log(hit.transform.name);

                // Returns true only when nothing lies between the eyes and the player, despite the
                // method's name.
                if (hit.transform.gameObject == _object)
                {
                    result = true;
                }
            }

            return result;
        }

        private IEnumerator ICheckTargetView()
        {
            float timer = 7f;

            while (timer > 0)
            {
                timer -= Time.deltaTime;

                // While the player stays visible, the countdown restarts. Once isTarget is false,
                // about 350 frames pass at 50 fps before the view drops the target.
                if (data.isTarget)
                    timer = 7f;

                yield return null;
            }

            data.view.RemoveTarget();
        }
    }
}
