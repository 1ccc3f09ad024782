// Stand-in for Photon PUN's behaviours: PunBehaviour (the callbacks the game overrides), PhotonView (RPC sending)
// and the [PunRPC] mark.
using System;
using System.Linq;
using UnityEngine;

namespace Photon
{
    /// <summary>PhotonNetwork calls these in the loop on every live MonoBehaviour that has them.</summary>
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnDisconnectedFromPhoton() { }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { Others }

public class PhotonView : UnityEngine.MonoBehaviour
{
    /// <summary>Others: goes to the other players in the room, here the test peer, which keeps it in
    /// PhotonTestPeer.ReceivedRpcs. With no other player in the room nothing is delivered.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        var room = PhotonNetwork.room;
        if (room == null)
        {
            Debug.LogError("RPC " + methodName + " not sent: not in a room");
            return;
        }
        if (room.players.Any(p => p != PhotonNetwork.player && !p.isInactive))
            PhotonTestPeer.ReceivedRpcs.Add(new PhotonRpc(methodName, parameters));
    }
}

/// <summary>An RPC as the test peer received it.</summary>
public class PhotonRpc
{
    public readonly string Method;
    public readonly object[] Args;
    public PhotonRpc(string method, object[] args) { Method = method; Args = args ?? new object[0]; }
    public override string ToString() => Method + "(" + string.Join(", ", Args) + ")";
}
