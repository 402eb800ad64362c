// Stand-in for Photon PUN 2 (not Photon's code): network views, RPCs, serialized values and callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public struct PhotonMessageInfo { }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public class PhotonStream
    {
        internal readonly Queue<object> datos;
        public bool IsWriting { get; }
        internal PhotonStream(bool escribe, IEnumerable<object> leer) { IsWriting = escribe; datos = new Queue<object>(leer ?? new object[0]); }
        public void SendNext(object obj) => datos.Enqueue(obj);
        public object ReceiveNext() => datos.Dequeue();
    }

    /// <summary>A scene view keeps the id its scene gives and belongs to the master; an instantiated one, to its creator.</summary>
    public class PhotonView : MonoBehaviour
    {
        public int ViewID;
        internal Player dueño;

        public bool IsMine => PhotonNetwork.CurrentRoom != null && (dueño ?? PhotonNetwork.CurrentRoom.master) == PhotonNetwork.LocalPlayer;

        /// <summary>The caller's own world runs it at once, the others on their next frame.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            Player yo = PhotonNetwork.LocalPlayer;
            int id = ViewID;
            if (target == RpcTarget.All || (target == RpcTarget.MasterClient && (yo.sala == null || yo.IsMasterClient)))
                Ejecutar(id, methodName, parameters);
            foreach (Player p in PhotonNetwork.Otros(yo))
                if (target != RpcTarget.MasterClient || p.IsMasterClient)
                    p.mundo.Red.Enqueue(() => Ejecutar(id, methodName, parameters));
        }

        internal static PhotonView Buscar(int id) => World.Current.Activos<PhotonView>().FirstOrDefault(v => v.ViewID == id);

        static void Ejecutar(int id, string metodo, object[] args)
        {
            PhotonView v = Buscar(id);
            if (v == null) { Debug.LogError("RPC " + metodo + ": no view " + id); return; }
            foreach (MonoBehaviour b in v.gameObject.componentes.OfType<MonoBehaviour>().ToList())
            {
                var m = World.Metodo(b.GetType(), metodo);
                if (m != null && m.IsDefined(typeof(PunRPC), true)) World.Invocar(b, m, args);
            }
        }
    }

    /// <summary>Callbacks arrive on the player's next frame at every enabled one of its world.</summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();

        public virtual void OnConnected() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
    }
}
