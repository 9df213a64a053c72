/*
 * Empty component with no fields or behaviour of its own.
 */
using Photon.Pun;
using UnityEngine;

namespace GameS
{
    public class SceneNetworkStateManager : MonoBehaviour
    {

    }
}
