/*
 * Opens, closes or refuses a door with sound when used. In networked play the change goes to every
 * client through a Photon RPC, and offline it runs directly. The swing direction is +90 or -90
 * degrees, chosen from the angle between the door's parent rotation and the actor's rotation.
 */
using DG.Tweening;
using Photon.Pun;
using UnityEngine;
using GameS;

[ExecuteInEditMode]
public class DoorInteractive : InteractiveObject
{
    private AudioSource     audioSource;
    public AudioClip        openDoorClip;
    public AudioClip        lockedDoorClip;
    internal bool           isOpen;
    public bool             isLocked;

    public override void Start()
    {
        base.Start();
        audioSource         = GetComponentInParent<AudioSource>();
    }

    public override void OnInteractive(GameObject actor)
    {
        if (!Scene.IsPhoton) { DoorUse(ObjectsAngle(actor)); return; }
        // The angle is measured on the caller and sent as the RPC argument, so all clients swing
        // the door the same way.
        photonView.RPC("RPC_DoorUse", RpcTarget.All, ObjectsAngle(actor));
    }

    private float ObjectsAngle(GameObject actor)                    => Quaternion.Angle(transform.parent.rotation, actor.transform.rotation);

    private void DoorUse(float angle)
    {
        if (isLocked)
        {
            audioSource.clip        = lockedDoorClip;
            audioSource.Play();
            return;
        }
        
        if (isOpen)
        {
            transform.DOLocalRotate(Vector3.zero, 1f);
        }
        else
        {
            Vector3 defaultRot;
            
            // Example: an angle of 30 gives a local Y of 90, while 150 gives -90.
            if (angle < 90) { defaultRot = new Vector3(0, 90, 0); } else { defaultRot = new Vector3(0, -90, 0); }
            transform.DOLocalRotate(defaultRot, 1f);
        }
        isOpen                  = !isOpen;
        audioSource.clip        = openDoorClip;
        audioSource.Play();
    }
    
    [PunRPC]
    public void RPC_DoorUse(float angle)            => DoorUse(angle);
}
