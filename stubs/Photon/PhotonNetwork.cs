// Stand-in for Photon PUN 2's client and the Photon server (not Photon's code): an in-process server that
// relays between the players' worlds. No socket, no address, no key.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    internal class Instancia
    {
        public string prefab;
        public Vector3 posicion;
        public Quaternion rotacion;
        public int id;
        public Player dueño;
    }

    public static class PhotonNetwork
    {
        static readonly Dictionary<World, Player> clientes = new Dictionary<World, Player>();
        static readonly List<Room> salas = new List<Room>();
        static int ultimaSala, ultimaVista;

        static PhotonNetwork()
        {
            World.Reinicio += () => { clientes.Clear(); salas.Clear(); ultimaSala = ultimaVista = 0; };
            World.FinDeFrame += Serializar;
        }

        public static string GameVersion { get; set; }
        public static double Time => World.Ahora;

        public static Player LocalPlayer
        {
            get
            {
                World w = World.Current;
                if (!clientes.TryGetValue(w, out Player p)) clientes[w] = p = new Player { mundo = w };
                return p;
            }
        }

        public static bool IsConnected => LocalPlayer.conectado;
        public static bool IsMasterClient => LocalPlayer.IsMasterClient;
        public static Room CurrentRoom => LocalPlayer.sala;

        public static bool AutomaticallySyncScene
        {
            get => LocalPlayer.sincronizar;
            set => LocalPlayer.sincronizar = value;
        }

        internal static IEnumerable<Player> Otros(Player yo) => yo.sala == null ? new Player[0] : yo.sala.jugadores.Where(p => p != yo).ToList();

        static void Avisar(Player p, Action<MonoBehaviourPunCallbacks> callback) => p.mundo.Red.Enqueue(() =>
        {
            foreach (MonoBehaviourPunCallbacks c in World.Current.Activos<MonoBehaviourPunCallbacks>().ToList()) World.Proteger(() => callback(c));
        });

        public static bool ConnectUsingSettings()
        {
            Player yo = LocalPlayer;
            if (yo.conectado) return false;
            yo.conectado = true;
            Avisar(yo, c => c.OnConnected());
            return true;
        }

        public static void Disconnect()
        {
            Player yo = LocalPlayer;
            if (!yo.conectado) return;
            Salir(yo);
            yo.conectado = false;
            Avisar(yo, c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null) =>
            Entrar(roomName, roomOptions, true);

        /// <summary>A null name gets a unique generated one.</summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null) =>
            Entrar(roomName ?? "Room" + ++ultimaSala, roomOptions, false);

        /// <summary>Joins an open room that is not full, else OnJoinRandomFailed.</summary>
        public static bool JoinRandomRoom()
        {
            Room s = salas.FirstOrDefault(x => x.MaxPlayers == 0 || x.PlayerCount < x.MaxPlayers);
            if (s != null) return Entrar(s.Name, null, true);
            Avisar(LocalPlayer, c => c.OnJoinRandomFailed(32760, "No match found"));
            return true;
        }

        static bool Entrar(string nombre, RoomOptions opciones, bool unirse)
        {
            Player yo = LocalPlayer;
            if (!yo.conectado || yo.sala != null) return false;
            Room s = unirse ? salas.FirstOrDefault(x => x.Name == nombre) : null;
            if (s == null) salas.Add(s = new Room(nombre, opciones ?? new RoomOptions()));
            else if (s.MaxPlayers > 0 && s.PlayerCount >= s.MaxPlayers)
            {
                // Joining a full room here logs an error and returns false with no callback,
                // unlike PUN, which sends the request and reports the failure through
                // OnJoinRoomFailed.
                Debug.LogError("Room " + nombre + " is full");
                return false;
            }
            foreach (Player p in s.jugadores) Avisar(p, c => c.OnPlayerEnteredRoom(yo));
            s.jugadores.Add(yo);
            s.master ??= yo;
            yo.sala = s;
            Avisar(yo, c => c.OnJoinedRoom());
            // A player who joins later loads the master's scene, then gets what was instantiated in it.
            if (yo.sincronizar && s.escena != null)
            {
                yo.mundo.Red.Enqueue(() => SceneManager.LoadScene(s.escena));
                foreach (Instancia i in s.cache) yo.mundo.Red.Enqueue(() => Crear(i));
            }
            return true;
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            // The others get OnPlayerLeftRoom, but the leaver gets no OnLeftRoom here, unlike PUN,
            // which calls it on the leaving client; Disconnect leaves the room the same way.
            Salir(LocalPlayer);
            return true;
        }

        static void Salir(Player yo)
        {
            Room s = yo.sala;
            if (s == null) return;
            s.jugadores.Remove(yo);
            yo.sala = null;
            if (s.master == yo) s.master = s.jugadores.FirstOrDefault();
            if (s.PlayerCount == 0) salas.Remove(s);
            foreach (Player p in s.jugadores) Avisar(p, c => c.OnPlayerLeftRoom(yo));
        }

        /// <summary>With AutomaticallySyncScene, the master's load is every player's in the room.</summary>
        public static void LoadLevel(string levelName)
        {
            Player yo = LocalPlayer;
            if (yo.sincronizar && yo.IsMasterClient)
            {
                yo.sala.escena = levelName;
                yo.sala.cache.Clear();
                foreach (Player p in Otros(yo))
                    if (p.sincronizar) p.mundo.Red.Enqueue(() => SceneManager.LoadScene(levelName));
            }
            SceneManager.LoadScene(levelName);
        }

        /// <summary>Creates the registered prefab in every world in the room, with one view id and the creator as owner.</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            Player yo = LocalPlayer;
            Instancia i = new Instancia { prefab = prefabName, posicion = position, rotacion = rotation, id = 1000 + ++ultimaVista, dueño = yo };
            if (yo.sala != null) yo.sala.cache.Add(i);
            foreach (Player p in Otros(yo)) p.mundo.Red.Enqueue(() => Crear(i));
            // Outside a room this stub still builds the object locally and returns it, unlike PUN,
            // which logs an error and returns null when the client is not in a room.
            return Crear(i);
        }

        static GameObject Crear(Instancia i) => World.Current.Construir(() =>
        {
            GameObject g = World.Prefabs[i.prefab]();
            g.transform.position = i.posicion;
            g.transform.rotation = i.rotacion;
            PhotonView v = g.GetComponent<PhotonView>();
            v.ViewID = i.id;
            v.dueño = i.dueño;
            return g;
        });

        // Each frame the views a player owns write their observed values; the others read them on their next frame.
        static void Serializar(World w)
        {
            if (!clientes.TryGetValue(w, out Player yo) || yo.sala == null) return;
            foreach (PhotonView v in w.Activos<PhotonView>().Where(v => v.IsMine).ToList())
                foreach (IPunObservable o in v.gameObject.componentes.OfType<IPunObservable>().ToList())
                {
                    PhotonStream s = new PhotonStream(true, null);
                    World.Proteger(() => o.OnPhotonSerializeView(s, new PhotonMessageInfo()));
                    object[] datos = s.datos.ToArray();
                    int id = v.ViewID;
                    Type tipo = o.GetType();
                    foreach (Player p in Otros(yo)) p.mundo.Red.Enqueue(() =>
                    {
                        var destino = PhotonView.Buscar(id)?.gameObject.componentes.FirstOrDefault(c => c.GetType() == tipo) as IPunObservable;
                        destino?.OnPhotonSerializeView(new PhotonStream(false, datos), new PhotonMessageInfo());
                    });
                }
        }
    }
}
