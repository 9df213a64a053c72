/*
 * Plays footstep sounds that match the ground below. Update casts a ray 2 units down every frame
 * and classifies the surface by tag. FootSteps then plays a random clip from the matching array,
 * locally when offline or on every client through an RPC in Photon play.
 */
using Photon.Pun;
using UnityEngine;
using GameS;

public enum SurfaceType
{
    Grass,
    Rock,
    Others
}

public class StepsAudio : MonoBehaviourPun
{
    private SurfaceType surfaceType;
    public AudioSource  stepsSource;
    public AudioClip[]          clips;
    public AudioClip[]          grassClips;
    public AudioClip[]          rockClips;
    public AudioClip[]          floorClips;

    public void FootSteps()
    {
        if (!Scene.IsPhoton)
        {
            RPC_FootSteps();
            return;
        }
        photonView.RPC("RPC_FootSteps", RpcTarget.All);
    }

    [PunRPC]
    private void RPC_FootSteps()
    {
        // Each client uses the surfaceType from its own raycast, because the RPC carries no
        // surface argument.
        switch (surfaceType)
        {
            case SurfaceType.Grass:
                stepsSource.clip = grassClips[UnityEngine.Random.Range(0, grassClips.Length)];
                break;
            case SurfaceType.Rock:
                stepsSource.clip = rockClips[UnityEngine.Random.Range(0, rockClips.Length)];
                break;
            case SurfaceType.Others:
                stepsSource.clip = floorClips[UnityEngine.Random.Range(0, floorClips.Length)];
                break;
        }
        stepsSource.Play();
    }

    private void CheckSurface()
    {
        // If nothing is hit within 2 units, the previous surface type is kept.
        if (Physics.Raycast(transform.position, Vector3.down, out var hit, 2))
        {
            if (hit.transform.tag == "Surface/Grass")
            {
                surfaceType = SurfaceType.Grass;
                return;
            }
            
            if (hit.transform.tag == "Surface/Rock")
            {
                surfaceType = SurfaceType.Rock;
                return;
            }

            // Any hit whose tag is neither grass nor rock uses the floor clips.
            surfaceType = SurfaceType.Others;
        }
    }

    private void Update()
    {
        CheckSurface();
    }
}
