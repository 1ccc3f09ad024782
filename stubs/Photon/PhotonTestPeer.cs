// Stand-in-only test API for the Photon stand-in (not part of Photon): a second player in this process's lobby,
// moved only by a test's own calls.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public static class PhotonTestPeer
{
    /// <summary>The peer while it is in a room, else null.</summary>
    public static PhotonPlayer Player { get; private set; }

    /// <summary>RPCs the local player sent to Others while the peer was in its room.</summary>
    public static List<PhotonRpc> ReceivedRpcs { get; } = new List<PhotonRpc>();

    static Room peerRoom;

    internal static void Clear()
    {
        Player = null;
        peerRoom = null;
        ReceivedRpcs.Clear();
    }

    /// <summary>The peer comes into the local player's room: OnPhotonPlayerConnected follows in the loop.</summary>
    public static PhotonPlayer JoinRoom(string name, Hashtable customProperties = null)
    {
        var room = PhotonNetwork.room;
        if (room == null) throw new InvalidOperationException("the local player is in no room");
        if (room.maxPlayers != 0 && room.players.Count >= room.maxPlayers) throw new InvalidOperationException("the room is full");
        var peer = NewPeer(name, customProperties);
        room.Add(peer);
        peerRoom = room;
        PhotonNetwork.Later(() => InLoop.Send("OnPhotonPlayerConnected", peer));
        return peer;
    }

    /// <summary>The peer opens a room in the lobby (it is master there), which JoinRandomRoom can find.
    /// Call it after the local player has connected, since connecting starts the lobby afresh.</summary>
    public static PhotonPlayer HostRoom(string roomName, Hashtable lobbyProperties, string name, Hashtable customProperties = null, byte maxPlayers = 2)
    {
        var room = new Room(roomName, new RoomOptions
        {
            MaxPlayers = maxPlayers,
            CustomRoomProperties = lobbyProperties,
            CustomRoomPropertiesForLobby = lobbyProperties?.Keys.OfType<string>().ToArray()
        });
        PhotonNetwork.rooms.Add(room);
        var peer = NewPeer(name, customProperties);
        room.Add(peer);
        peerRoom = room;
        return peer;
    }

    /// <summary>The peer leaves (or drops and stays inactive): OnPhotonPlayerDisconnected follows in the loop
    /// if the local player is in that room.</summary>
    public static void LeaveRoom(bool inactive = false)
    {
        var peer = Require();
        var room = peerRoom;
        room.Remove(peer, inactive);
        if (!inactive) { Player = null; peerRoom = null; }
        if (room == PhotonNetwork.room) PhotonNetwork.Later(() => InLoop.Send("OnPhotonPlayerDisconnected", peer));
    }

    /// <summary>An inactive peer comes back: OnPhotonPlayerConnected follows in the loop.</summary>
    public static void ReturnToRoom()
    {
        var peer = Require();
        peerRoom.Add(peer);
        if (peerRoom == PhotonNetwork.room) PhotonNetwork.Later(() => InLoop.Send("OnPhotonPlayerConnected", peer));
    }

    /// <summary>The peer calls a [PunRPC] method: it runs in the loop on the live MonoBehaviours that have it.</summary>
    public static void RPC(string methodName, params object[] args)
    {
        Require();
        if (peerRoom != PhotonNetwork.room) throw new InvalidOperationException("the peer is not in the local player's room");
        PhotonNetwork.Later(() =>
        {
            if (InLoop.Send(methodName, typeof(PunRPC), args ?? new object[0]) == 0)
                UnityEngine.Debug.LogError("RPC method '" + methodName + "' not found");
        });
    }

    static PhotonPlayer Require()
    {
        if (Player == null) throw new InvalidOperationException("the peer is in no room");
        return Player;
    }

    static PhotonPlayer NewPeer(string name, Hashtable customProperties)
    {
        var peer = new PhotonPlayer { name = name ?? "" };
        if (customProperties != null) peer.SetCustomProperties(customProperties);
        Player = peer;
        return peer;
    }
}
