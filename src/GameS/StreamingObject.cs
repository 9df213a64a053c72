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
        /// The owner writes its position and the other copy reads it, one Vector3 per message.
        /// </summary>
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.IsWriting)
                stream.SendNext(transform.position);
            else
                transform.position = (Vector3)stream.ReceiveNext();
        }
    }
}
