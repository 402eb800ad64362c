// Stand-in for Photon PUN 2 (not Photon's code): players and rooms of the in-process server, and the
// Hashtable of room properties. No socket, no address, no key.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>A missing key reads null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out object v) ? v : null;
            set => base[key] = value;
        }
    }
}

namespace Photon.Realtime
{
    public enum LobbyType { Default }

    public enum DisconnectCause { DisconnectByClientLogic }

    public class TypedLobby
    {
        public TypedLobby(string name, LobbyType type) { }
    }

    public class RoomOptions
    {
        /// <summary>0 is no limit.</summary>
        public int MaxPlayers;
        public Hashtable CustomRoomProperties;
    }

    /// <summary>One player's client: its world, its connection and its room.</summary>
    public class Player
    {
        public string NickName = "";
        internal World mundo;
        internal bool conectado, sincronizar;
        internal Room sala;

        public bool IsMasterClient => sala != null && sala.master == this;
    }

    public class Room
    {
        public readonly string Name;
        public readonly int MaxPlayers;
        public readonly Hashtable CustomProperties = new Hashtable();
        internal readonly List<Player> jugadores = new List<Player>();
        internal readonly List<Photon.Pun.Instancia> cache = new List<Photon.Pun.Instancia>();
        internal Player master;
        internal string escena;

        internal Room(string nombre, RoomOptions opciones)
        {
            Name = nombre;
            MaxPlayers = opciones.MaxPlayers;
            SetCustomProperties(opciones.CustomRoomProperties ?? new Hashtable());
        }

        public int PlayerCount => jugadores.Count;

        /// <summary>Merges into the room's properties, which every player in the room reads.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            foreach (KeyValuePair<object, object> p in propertiesToSet) CustomProperties[p.Key] = p.Value;
            return true;
        }
    }
}
