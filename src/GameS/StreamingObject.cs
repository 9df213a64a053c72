using UnityEngine;
using Photon.Pun;

namespace GameS
{
    /// <summary>
    /// Per-frame stream hook; only the Ragdoll case exists and it does nothing yet.
    /// </summary>
    public class StreamingObject : MonoBehaviour
    {
        public StreamingObjectData data;
        private void Update()
        {
            Stream();
        }
        void Stream()
        {
            switch (data.type)
            {
                case StreamingObjectType.Ragdoll:
                    break;
            }
        }
        /// <summary>
        /// Reads one Vector3 per message, so the sender must write exactly one position first.
        /// </summary>
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            transform.position = (Vector3)stream.ReceiveNext();
        }
    }
}
