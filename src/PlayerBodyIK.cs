/*
 * Aims a character's chest, head and optionally hands at a point one unit in front of the owner's
 * camera, and syncs that point through Photon. The owner computes targetPosition each Update and
 * writes it in OnPhotonSerializeView, while remote copies read it. Every copy eases
 * targetPositionLerp toward it. LateUpdate applies the rotations after animation, except on the
 * owner's own human character, which returns early.
 */
using System;
using DG.Tweening;
using GameS;
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Random = System.Random;

public class PlayerBodyIK : MonoBehaviourPun, IPunObservable
{
    private HumanPlayerController humanPlayerController;
    
    public GameObject playerCamera;
    
    private Vector3 targetPosition;
    private Vector3 targetPositionLerp;

    public bool isBodyIK = true;
    
    public Vector3 offset;
    public Vector3 headOffset;
    public Vector3 clamp;
    
    public Transform chest;
    public Transform head;
    public Transform[] hands;


    public Vector3 handsOffset;

    public bool isHeadIK;
    
    private void Start()
    {
        // humanPlayerController is set only in networked play when the room's Human property
        // matches the local nickname.
        if (Scene.IsPhoton && PhotonNetwork.CurrentRoom.CustomProperties["Human"].ToString() == PhotonNetwork.NickName)
        {
            humanPlayerController = GetComponent<HumanPlayerController>();
        }

        if ( photonView.IsMine && humanPlayerController)
        {
            // For the local human player, all colliders under the chest's grandparent are switched
            // on.
            Collider[] colliders = chest.parent.parent.GetComponentsInChildren<Collider>();
            foreach (var col in colliders)
            {
                col.enabled = true;
            }
        }
    }

    private void Update()
    {
        if (GameManager.Instance.isGame)
        {
            if (photonView.IsMine)
            {
                 targetPosition = playerCamera.transform.position + playerCamera.transform.forward;
            }
            
            // Halves the remaining gap each frame: a point 1 unit away ends up 0.5, then 0.25,
            // then 0.125 off.
            targetPositionLerp = Vector3.Lerp(targetPositionLerp, targetPosition, 0.5f);
        }
    }

    private void LateUpdate()
    {
        if (photonView.IsMine && humanPlayerController) return;
        
        if (isBodyIK)
        {
            chest.LookAt(targetPositionLerp);
            // offset is added on top of the look rotation.
            chest.rotation = chest.rotation * Quaternion.Euler(offset);
        }
        if (GameManager.Instance.isGame)
        {
            if (isBodyIK)
            {
                chest.LookAt(targetPositionLerp);
                chest.rotation = chest.rotation * Quaternion.Euler(offset);
            }

            if (isHeadIK)
            {
                head.LookAt(targetPositionLerp);
                head.rotation = head.rotation * Quaternion.Euler(headOffset);
            }
            
            // Hands get handsOffset only when the hands controller reports a gun.
            if (humanPlayerController != null &&  humanPlayerController.handsController != null && humanPlayerController.handsController.isGun)
            {
                
                for (int i = 0; i < hands.Length; i++)
                {
                    hands[i].rotation = hands[i].rotation * Quaternion.Euler(handsOffset);
                }
            }   
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Nothing is sent or read while isGame is false.
        if (GameManager.Instance.isGame)
        {
            if (stream.IsWriting)
            {
                stream.SendNext(targetPosition);
            }
            else
            {
                targetPosition = (Vector3)stream.ReceiveNext();
            }   
        }
    }
}
