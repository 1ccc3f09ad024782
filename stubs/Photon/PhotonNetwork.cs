// Stand-in for Photon PUN's PhotonNetwork (with PhotonPlayer, Room, RoomOptions): an in-process lobby. The one
// local player connects, joins the lobby, joins or creates rooms of this process; the callbacks come in the loop.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class TypedLobby { }

public class NetworkingPeer
{
    public int DisconnectTimeout { get; set; }
}

public class RoomOptions
{
    public bool IsOpen = true;
    public byte MaxPlayers;
    public int PlayerTtl;
    public int EmptyRoomTtl;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class PhotonPlayer
{
    public int ID { get; internal set; } = -1;
    public string name { get; internal set; } = "";
    public Hashtable customProperties { get; } = new Hashtable();
    public bool isInactive { get; internal set; }

    /// <summary>Merges the given properties into this player's; a null value removes the key.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (var pair in propertiesToSet)
            if (pair.Value == null) customProperties.Remove(pair.Key);
            else customProperties[pair.Key] = pair.Value;
    }

    public override string ToString() => "#" + ID + " '" + name + "'";
}

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly Hashtable properties = new Hashtable();
    internal readonly string[] lobbyProperties;
    internal readonly byte maxPlayers;
    internal readonly int playerTtl;
    internal int masterId;
    internal int lastActorId;

    internal Room(string name, RoomOptions options)
    {
        this.name = name;
        open = options.IsOpen;
        maxPlayers = options.MaxPlayers;
        playerTtl = options.PlayerTtl;
        lobbyProperties = options.CustomRoomPropertiesForLobby ?? new string[0];
        if (options.CustomRoomProperties != null)
            foreach (var pair in options.CustomRoomProperties) properties[pair.Key] = pair.Value;
    }

    public string name { get; }
    public bool open { get; set; }
    public bool visible { get; set; } = true;
    /// <summary>Counts inactive players too, as they keep their place until they return.</summary>
    public int playerCount => players.Count;

    internal bool Matches(Hashtable expected, byte wantedMaxPlayers)
    {
        if (!open || !visible || (maxPlayers != 0 && players.Count >= maxPlayers)) return false;
        if (wantedMaxPlayers != 0 && maxPlayers != wantedMaxPlayers) return false;
        if (!players.Any(p => !p.isInactive)) return false;
        if (expected != null)
            foreach (var pair in expected)
                if (!lobbyProperties.Contains(pair.Key as string) || !Equals(properties[pair.Key], pair.Value)) return false;
        return true;
    }

    internal void Add(PhotonPlayer player)
    {
        player.isInactive = false;
        if (!players.Contains(player))
        {
            player.ID = ++lastActorId;
            players.Add(player);
        }
        if (!players.Any(p => p.ID == masterId && !p.isInactive)) masterId = player.ID;
    }

    /// <summary>Takes the player out (or marks it inactive) and hands the master role on.</summary>
    internal void Remove(PhotonPlayer player, bool inactive)
    {
        if (inactive) player.isInactive = true;
        else players.Remove(player);
        if (masterId == player.ID)
            masterId = players.Where(p => !p.isInactive).Select(p => p.ID).DefaultIfEmpty(0).Min();
        if (players.Count == 0) PhotonNetwork.rooms.Remove(this);
    }
}

public static class PhotonNetwork
{
    internal static readonly List<Room> rooms = new List<Room>();
    static bool connected;
    static bool everConnected;
    static string lastRoomName;
    static int generation;
    static int roomCounter;

    public static NetworkingPeer networkingPeer { get; private set; } = new NetworkingPeer();
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer();
    public static Room room { get; private set; }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value ?? ""; }
    }

    public static bool inRoom => room != null;
    public static bool isMasterClient => room != null && room.masterId == player.ID;

    /// <summary>The others in the room, inactive ones included, by ID.</summary>
    public static PhotonPlayer[] otherPlayers =>
        room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).OrderBy(p => p.ID).ToArray();

    /// <summary>Seconds, advancing with the loop's time.</summary>
    public static double time => InLoop.Time;

    /// <summary>Starts afresh: this process's rooms, the local player (all but its name) and any answers still due
    /// are dropped.
    /// Then OnConnectedToMaster and OnJoinedLobby follow in the loop.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        generation++;
        rooms.Clear();
        room = null;
        connected = false;
        lastRoomName = null;
        player = new PhotonPlayer { name = player.name };
        networkingPeer = new NetworkingPeer();
        PhotonTestPeer.Clear();
        Later(Connect);
        everConnected = true;
        return true;
    }

    public static bool JoinLobby()
    {
        if (!connected || room != null) return false;
        Later(() => { if (connected && room == null) InLoop.Send("OnJoinedLobby"); });
        return true;
    }

    /// <summary>Joins an open, visible room of this process whose lobby properties match, or calls
    /// OnPhotonRandomJoinFailed.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!connected || room != null) return false;
        Later(() =>
        {
            var found = rooms.FirstOrDefault(r => r.Matches(expectedCustomRoomProperties, expectedMaxPlayers));
            if (found == null) InLoop.Send("OnPhotonRandomJoinFailed");
            else LaterBy(RoomEntrySeconds, () => { if (connected && room == null) Enter(found); });
        });
        return true;
    }

    /// <summary>Makes the room with the local player as master; a null name gets a new one.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected || room != null) return false;
        LaterBy(RoomEntrySeconds, () =>
        {
            string name = roomName ?? "room-" + (++roomCounter);
            if (rooms.Any(r => r.name == name)) { InLoop.Send("OnPhotonCreateRoomFailed"); return; }
            var created = new Room(name, roomOptions ?? new RoomOptions());
            rooms.Add(created);
            Enter(created);
        });
        return true;
    }

    /// <summary>OnLeftRoom, then back on the master server and in the lobby.</summary>
    public static bool LeaveRoom()
    {
        if (room == null) return false;
        Later(() =>
        {
            if (room == null) return;
            room.Remove(player, false);
            room = null;
            InLoop.Send("OnLeftRoom");
            Later(ToMaster);
        });
        return true;
    }

    /// <summary>A player in a room with a PlayerTtl stays there, inactive, and can rejoin.</summary>
    public static void Disconnect()
    {
        Later(() =>
        {
            if (!connected) return;
            if (room != null) room.Remove(player, room.playerTtl != 0);
            room = null;
            connected = false;
            InLoop.Send("OnDisconnectedFromPhoton");
        });
    }

    public static bool Reconnect()
    {
        if (connected || !everConnected) return false;
        Later(Connect);
        return true;
    }

    /// <summary>Reconnects into the last room, where the local player waited inactive.</summary>
    public static bool ReconnectAndRejoin()
    {
        if (connected || lastRoomName == null) return false;
        string name = lastRoomName;
        Later(() =>
        {
            if (connected) return;
            connected = true;
            if (!Rejoin(name))
            {
                InLoop.Send("OnPhotonJoinRoomFailed");
                ToMaster();
            }
        });
        return true;
    }

    public static bool ReJoinRoom(string roomName)
    {
        if (!connected || room != null || roomName == null) return false;
        Later(() => { if (!Rejoin(roomName)) InLoop.Send("OnPhotonJoinRoomFailed"); });
        return true;
    }

    static bool Rejoin(string roomName)
    {
        var found = rooms.FirstOrDefault(r => r.name == roomName && r.players.Contains(player));
        if (found == null) return false;
        Enter(found);
        return true;
    }

    static void Enter(Room target)
    {
        target.Add(player);
        room = target;
        lastRoomName = target.name;
        InLoop.Send("OnJoinedRoom");
    }

    static void Connect()
    {
        if (connected) return;
        connected = true;
        ToMaster();
    }

    /// <summary>On the master server: OnConnectedToMaster, then the lobby is joined (auto-join) a frame later.</summary>
    static void ToMaster()
    {
        if (!connected || room != null) return;
        InLoop.Send("OnConnectedToMaster");
        Later(() => { if (connected && room == null) InLoop.Send("OnJoinedLobby"); });
    }

    /// <summary>Entering a room goes by the game server, so the answer takes about a second, as on a network.</summary>
    const double RoomEntrySeconds = 1.0;

    static void LaterBy(double seconds, Action action)
    {
        double due = InLoop.Time + seconds;
        Action wait = null;
        wait = () => { if (InLoop.Time < due) Later(wait); else action(); };
        Later(wait);
    }

    /// <summary>Runs in the loop, unless ConnectUsingSettings has started afresh since.</summary>
    internal static void Later(Action action)
    {
        int posted = generation;
        InLoop.Post(() => { if (posted == generation) action(); });
    }
}
