/*
 * Drives a NavMesh AI that patrols area waypoints, runs each waypoint's interaction for an
 * area-specific delay, chases a detected target and grabs it when close. Start wires up
 * components, copies the waypoint list from LevelManager and heads for the first point. Update
 * checks for arrival or grab range and feeds speed to the animator. FixedUpdate re-targets the
 * followed transform, and LateUpdate turns the head toward the player. NextState drops a finished
 * waypoint, refills the list when it empties and picks a random next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace GameS
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class AI_Object : MonoBehaviour
    {
        public AI_ObjectData data;
        public Transform pos;
        private void Start()
        {
            InitComponents();
            InitObject();
            StartMove();
        }

        private void InitComponents()
        {
            data.navAgent               = GetComponent<NavMeshAgent>();
            data.animatorController     = GetComponent<AnimatorController>();
            data.view                   = GetComponent<AI_View>();
            data.headStartRot           = data.head.rotation;
        }

        private void InitObject()
        {
            // wayPoints stays the full list, while currentWayPoints is a working copy that
            // NextState shrinks and refills from it.
            data.wayPoints          = LevelManager.Instance.GetWayPoints(data.type);
            data.currentWayPoints   = new List<AreaWayPoint>(data.wayPoints);
        }

        private void StartMove()
        {
            Move(data.currentWayPoints[0].position);
        }

        public void Move(Vector3 point, bool run = false)
        {
            // Chasing runs at 2.5 and patrol walks at 1.5. Clearing isStopped lets an agent
            // stopped by ICompleteState or GrabPlayer move again.
            if (run) data.navAgent.speed    = 2.5f;
            else     data.navAgent.speed    = 1.5f;
            
            data.navAgent.SetDestination(point);
            data.isMove = true;
            data.navAgent.isStopped = false;
        }

        public void StartFollow(Transform target)
        {
            // The start sound and chase music play only on the first detection, not on repeated
            // calls while already following.
            if (!data.isFollow)
            {
                AudioManager.Instance.PlaySound(AudioManager.Instance.audioList.startFollowClip);
                AudioManager.Instance.PlayMusic(AudioManager.Instance.audioList.followingLoopMusicClip);
            }

            // During an interaction the waiting coroutine is cancelled and the interaction is
            // completed with the target. That completion sets the follow state, which is why this
            // branch returns early.
            if (data.isInteractive)
            {
                StopAllCoroutines();
                data.currentWayPoints[data.stateID].interactive.OnInteractiveComplete(gameObject, target);
                data.isInteractive = false;
                return;
            }

            data.followTarget   = target;
            data.isFollow       = true;
        }

        private void Follow()
        {
            if (data.isFollow && data.followTarget != null)
            {
                Move(data.followTarget.position, true);
                // Music volume is set to the start volume minus a tenth of the distance. For
                // example, a start volume of 1 at 5 units away gives 0.5.
                AudioManager.Instance.ChangeSourceVolume(AudioManager.Instance.musicSource, AudioManager.Instance.musicSourceStartVolume -
                                                                                            Vector3.Distance(
                                                                                                transform.position,
                                                                                                data
                                                                                                    .followTarget
                                                                                                    .position) /
                                                                                            10f);
            }
        }

        public void EndFollow()
        {
            // Music is restored only if the AI was following. NextState(false) then picks a new
            // waypoint without removing the current one.
            if (data.isFollow) StopFollowMusic();

            data.isFollow       = false;
            data.followTarget   = null;
            NextState(false);
        }

        private void StopFollowMusic()
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.audioList.endFollowClip);
            AudioManager.Instance.ChangeSourceVolume(AudioManager.Instance.musicSource, AudioManager.Instance.musicSourceStartVolume);
            AudioManager.Instance.PlayMusic(AudioManager.Instance.audioList.gameMusicClip);
        }
        
        /// <summary>
        /// Hides the target's root object and stops the agent. A grab camera starts at the player
        /// camera's pose and turns toward the AI's head over 2 seconds. On completion, positions
        /// reset and patrol resumes with the current waypoint marked done.
        /// </summary>
        private void GrabPlayer()
        {
            StopFollowMusic();
            data.isGrabing = true;

            data.followTarget.root.gameObject.SetActive(false);
            data.isMove             = false;
            data.isFollow           = false;
            data.navAgent.isStopped = true;

            transform.LookAt(data.playerPos);

            data.grabCamera.gameObject.SetActive(true);
            data.grabCamera.position    = data.playerCamera.position;
            data.grabCamera.rotation    = data.playerCamera.rotation;

            // The look-at rotation is captured and then undone, so the tween starts from the
            // player's view.
            Quaternion lastRot = data.grabCamera.rotation;
            data.grabCamera.LookAt(data.headLookAtPoint);
            
            Quaternion rot      = data.grabCamera.rotation;

            GameUIManager.Instance.OnGrab_Begin();

            data.grabCamera.rotation = lastRot;
            data.grabCamera.transform.DORotateQuaternion(rot, 2f).OnComplete(() =>
            {
                (GameManager.Instance as GameSingleManager).ResetPositions();

                data.grabCamera.gameObject.SetActive(false);

                GameUIManager.Instance.OnGrab_Complete();

                data.isGrabing = false;

                NextState(true);
            });
        }

        private void CheckDestination()
        {
            if (data.isMove)
            {
                for (int i = 0; i < data.navAgent.path.corners.Length - 1; i++)
                {
                    Debug.DrawLine(data.navAgent.path.corners[i], data.navAgent.path.corners[i+1], Color.red);
                }
                
                // Follow keeps the destination on the target, so coming within grabRadius of the
                // target triggers the grab.
                if (data.isFollow && Vector3.Distance(data.navAgent.destination, transform.position) <= data.grabRadius)
                {
                    Debug.LogError("SOSI JOPU");
                    GrabPlayer();
                }
                else if (Vector3.Distance(data.navAgent.destination,
                    transform.position) <= data.navAgent.stoppingDistance && !data.navAgent.hasPath)
                {
                    if (data.navAgent.velocity.sqrMagnitude == 0f && !data.isFollow)
                    {
                        // ICompleteState clears isMove before its first yield, so this starts once
                        // per arrival, not every frame.
                        StartCoroutine(ICompleteState());   
                    }
                }
            }
        }

        public void NextState(bool isComplete)
        {
            if (isComplete)
            {
                // Removes the finished waypoint so it is not chosen again until the list refills.
                // With three points, the list is rebuilt after the third completion.
                data.currentWayPoints.Remove(data.currentWayPoints[data.stateID]);
                
                if (data.currentWayPoints.Count <= 0)
                {
                    data.currentWayPoints   = new List<AreaWayPoint>(data.wayPoints);
                }
            }

            // The integer Random.Range excludes Count, so stateID is a valid index while the list
            // is non-empty.
            data.stateID            = Random.Range(0, data.currentWayPoints.Count);
            
            Move(data.currentWayPoints[data.stateID].position, false);
        }

        /// <summary>
        /// Stops the agent, starts the waypoint's interaction, and waits the delay that
        /// LevelManager gives for that area and AI type before completing it. For
        /// AI_AnimatorInteractive that completion calls NextState(true).
        /// </summary>
        public IEnumerator ICompleteState()
        {
            data.isMove = false;
            data.navAgent.isStopped = true;
            
            data.currentWayPoints[data.stateID].interactive.OnInteractive(gameObject);

            // StartFollow checks this flag to cancel the wait and end the interaction early.
            data.isInteractive = true;
            
            float timer = LevelManager.Instance.GetAreaDelay(data.currentWayPoints[data.stateID].ID, data.type);
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            
            data.currentWayPoints[data.stateID].interactive.OnInteractiveComplete(gameObject);
            
            data.isInteractive = false;
        }

        private void Animation()
        {
            data.animatorController.SetFloat("moveSpeed", data.navAgent.velocity.magnitude);
        }
        
        private void Update()
        {
            CheckDestination();
            Animation();
        }

        private void FixedUpdate()
        {
            Follow();
        }

        private void LateUpdate()
        {
            if (data.isFollow || data.isGrabing)
            {
                // The head turns only when the body's rotation differs from the player transform's
                // rotation by more than 110 degrees.
                if (Quaternion.Angle(transform.rotation, data.playerPos.rotation) > 110f)
                {
                    data.head.LookAt(data.playerPos);
                    Quaternion newRot   = data.head.rotation * Quaternion.Euler(data.headOffset);
                    Vector3 newEulers   = newRot.eulerAngles;
                    // headOffset is applied first, then Z is clamped to 280–340 to limit the head
                    // tilt.
                    newEulers.z         = Mathf.Clamp(newEulers.z, 280f, 340f);
                    data.head.rotation  = Quaternion.Euler(newEulers);
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(transform.position, data.grabRadius);
        }
    }
}
