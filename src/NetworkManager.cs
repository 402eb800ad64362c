/*
 * Connects to Photon on start, and Play then joins any open room. If no room is open, it creates a
 * two-player room with default maxGoals 3 and maxTime 5. When a room is joined, the master client
 * loads "Estadio1Real", and AutomaticallySyncScene makes other clients follow.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class NetworkManager : MonoBehaviourPunCallbacks
{

    
    // Start is called before the first frame update
    void Start()
    {
        Connect();
    }

    private void Awake()
    {
        // maximum syncs using loadlevel
        PhotonNetwork.AutomaticallySyncScene = true;
    }

    public void Connect()
    {
        PhotonNetwork.ConnectUsingSettings();
    }

    public void Play()
    {
        PhotonNetwork.JoinRandomRoom();
       
    }
    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        Debug.Log("Tried to join a room and failed");
        // A null name lets the server assign the room's name.
        PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 2, CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { { "maxGoals", 3 }, { "maxTime", 5 } } });
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("Joined a room");
        // Only the master client loads the level, and the scene sync set in Awake moves the other
        // player.
        if (PhotonNetwork.IsMasterClient)
        {
           
            PhotonNetwork.LoadLevel("Estadio1Real");
        }

    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
