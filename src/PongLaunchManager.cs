using System.Collections;
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;
using Photon.Realtime;
using ExitGames.Client.Photon;


/// <summary>
/// Launcher scene controller: connects to Photon, creates or joins a named room and lets the master
/// client start the match with goal and time limits.
/// </summary>
public class PongLaunchManager : MonoBehaviourPunCallbacks
{
    public GameObject launcherUI = null;

    public Text connectionStatus;
    [Space(5)]
    public GameObject roomJoinUI;
    public InputField playerNameField;
    public InputField roomNameField;
    public Slider maxGoalsSlider;
    public Slider maxTimeSlider;
    public GameObject buttonJoinRoom;
    public GameObject buttonLoadArena;
    public Toggle turnos;
    public Text playerStatus;

    private string gameVersion = "1";
    private string playerName = "";
    private string roomName = "";

    // Start is called before the first frame update
    void Start()
    {
        // Requires an object tagged "Music" with a MusicClass in the scene, otherwise this throws
        // before the UI is set up.
        GameObject.FindGameObjectWithTag("Music").GetComponent<MusicClass>().ContinueMusic();
        roomJoinUI.SetActive(false);
        buttonLoadArena.SetActive(false);
        // Wipes every saved PlayerPrefs key each time the launcher starts, so no preference
        // survives a return to this scene.
        PlayerPrefs.DeleteAll();
        Debug.Log("Connecting to Photon Network");

        // An existing connection is dropped first so the game version below is applied on a fresh
        // connection, which OnDisconnected makes once the old one has closed.
        if (PhotonNetwork.IsConnected)
        {
            connectionStatus.text = "Connecting...";
            PhotonNetwork.Disconnect();
        }
        else
        {
            ConnectToPhoton();
        }
    }

    private void Awake()
    {
        // maximum syncs using loadlevel
        PhotonNetwork.AutomaticallySyncScene = true;
        // Random.Range with ints excludes the upper bound, giving names Player1000 to Player9999.
        playerNameField.text = "Player" + Random.Range(1000, 10000);
        roomNameField.text = "DefaultRoom";
        playerStatus.text = "";
    }

    // Try to connect to the Photon Network
    void ConnectToPhoton()
    {
        connectionStatus.text = "Connecting...";
        // Connect the the Photon Network backend servers using game version
        PhotonNetwork.GameVersion = gameVersion;
        PhotonNetwork.ConnectUsingSettings();
    }

    // Try to join a room
    public void JoinRoom()
    {
        // Does nothing while not connected; the join UI stays hidden until OnConnected anyway.
        if (PhotonNetwork.IsConnected)
        {
            playerName = playerNameField.text;
            roomName = roomNameField.text;
            PhotonNetwork.LocalPlayer.NickName = playerName;

            Debug.Log("PhotonNetwork.IsConnected! | Trying to Create/Join Room " + roomName);
            // Try to join the designed room or create it
            RoomOptions roomOptions = new RoomOptions();
            roomOptions.MaxPlayers = 2;
            roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
            // create a custom lobby type
            TypedLobby MiLobby = new TypedLobby(roomName, LobbyType.Default);
            PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, MiLobby, null);
        }
    }

    public void LoadArena()
    {
        string NombreEscena = "";
        if (turnos.isOn)
        { NombreEscena = "Estadio1Turnos"; }
        else { NombreEscena = "Estadio1Real"; }

        Debug.Log(NombreEscena);

        // Slider values are truncated toward zero, e.g. 4.8 becomes 4 goals.
        int opGoals = (int)maxGoalsSlider.value;
        int opTime = (int)maxTimeSlider.value;

        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable
        {
            {"maxGoals", opGoals}
        };

        // Both properties are written before LoadLevel so the loaded scene can read them from the
        // room.
        PhotonNetwork.CurrentRoom.SetCustomProperties(props);


        ExitGames.Client.Photon.Hashtable props2 = new ExitGames.Client.Photon.Hashtable
        {
            {"maxTime", opTime}
        };

        PhotonNetwork.CurrentRoom.SetCustomProperties(props2);

        // The match starts only with exactly two players; the properties are still set when this
        // check fails.
        if (PhotonNetwork.CurrentRoom.PlayerCount == 2)
        {
            // Load the room level. 
            PhotonNetwork.LoadLevel(NombreEscena);
        }

        else
        {
            playerStatus.text = "2 players required";
        }

    }

    // override Photon's callbacks accordingly

    public override void OnConnected()
    {
        base.OnConnected();
        connectionStatus.text = "Connected to Photon!";
        connectionStatus.color = Color.green;
        roomJoinUI.SetActive(true);
        // Only the master client gets the load button, which is enabled later in OnJoinedRoom.
        buttonLoadArena.SetActive(false);
    }

    // if something goes wrong, return to starting screen
    public override void OnDisconnected(DisconnectCause cause)
    {
        // Reshows the launcher UI; only the launcher's own Disconnect in Start is followed by a
        // new connection.
        launcherUI.SetActive(true);
        Debug.LogError("Disconnected. Please check your Internet connection.");
        if (cause == DisconnectCause.DisconnectByClientLogic)
        {
            ConnectToPhoton();
        }
    }

    // this is called after you successfully join a room
    public override void OnJoinedRoom()
    {
        // the room creator has additinoal privileges to start the game
        if (PhotonNetwork.IsMasterClient)
        {
            buttonLoadArena.SetActive(true);
            buttonJoinRoom.SetActive(false);
            playerStatus.text = "You are Lobby Leader";
        }
        else { playerStatus.text = "Joined. Get ready!"; }
    }


    // Show that a new player joined the room
    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        playerStatus.text = newPlayer.NickName + " entered";
    }
}
