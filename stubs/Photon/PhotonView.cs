// Stand-in for Photon PUN (Photon.Pun): one process, one client, the server answering in-process.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, AllBuffered, Others }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    /// <summary>
    /// Carries nothing here; PUN's version holds the sender, the view and a timestamp.
    /// </summary>
    public struct PhotonMessageInfo { }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public class PhotonStream
    {
        readonly Queue<object> items;
        public bool IsWriting { get; }

        public PhotonStream(bool isWriting, params object[] incoming)
        {
            IsWriting = isWriting;
            items = new Queue<object>(incoming ?? new object[0]);
        }

        public void SendNext(object obj) => items.Enqueue(obj);
        public object ReceiveNext() => items.Dequeue();
        public object[] ToArray() => items.ToArray();
    }

    public class PhotonView : MonoBehaviour
    {
        public int ViewID { get; set; }
        // The host sets it false for a view that stands for the other client's copy.
        public bool IsMine { get; set; } = true;

        void Awake()
        {
            List<PhotonView> views = PhotonNetwork.views;
            views.RemoveAll(v => !v);
            // A zero or clashing ViewID is replaced by the lowest unused one, e.g. with 1 and 3
            // taken it becomes 2; PUN allocates view IDs through the network instead.
            if (ViewID == 0 || views.Exists(v => v != this && v.ViewID == ViewID))
            {
                int id = 1;
                while (views.Exists(v => v.ViewID == id)) id++;
                ViewID = id;
            }
            views.Add(this);
        }

        /// <summary>
        /// Takes ownership at once; PUN asks the current owner, and the outcome depends on the
        /// view's ownership option.
        /// </summary>
        public void RequestOwnership() => IsMine = true;

        // All, AllBuffered and Others all run once here: this process holds the only copy of the view.
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            object[] args = parameters ?? new object[0];
            bool found = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindRpc(behaviour.GetType(), methodName, args);
                if (method == null) continue;
                found = true;
                var call = new object[method.GetParameters().Length];
                for (int i = 0; i < call.Length; i++) call[i] = i < args.Length ? args[i] : Type.Missing;
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, call, null);
            }
            if (!found) Debug.LogError($"PhotonView {ViewID} on {name} has no [PunRPC] {methodName} for {args.Length} argument(s)");
        }

        static MethodInfo FindRpc(Type type, string methodName, object[] args)
        {
            for (; type != null; type = type.BaseType)
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    bool fits = args.Length <= ps.Length;
                    for (int i = 0; fits && i < ps.Length; i++)
                        fits = i >= args.Length ? ps[i].IsOptional
                            : args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    if (fits) return m;
                }
            return null;
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        PhotonView view;
        public PhotonView photonView => view ? view : (view = GetComponent<PhotonView>());
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun, ILobbyCallbacks
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) { }
    }
}
