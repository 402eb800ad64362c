/*
 * Runs a two-player cap-football match over Photon. At Awake each client spawns its own cap, and
 * the master also spawns the ball. From FixedUpdate the master turns on every cap's
 * TargetIndicator once the room holds two players. Goals come in through PlayerScores on the
 * master, which raises the score, may send RPC_winner, and sends RPC_Recolocate so every client
 * plays a goal sound and moves the caps back. Scores reach the other client through
 * OnPhotonSerializeView, a time-out result arrives through calcularResultado, and OnPlayerLeftRoom
 * sends both clients back to MainMenu.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;


/// <summary>
/// The master client plays as player 1, with the chapaEquipo1 caps and the red result images. The
/// other client is player 2, with chapaEquipo2 and the blue images.
/// </summary>
public class GameManagerScript_Real : MonoBehaviourPunCallbacks, IPunObservable
{
    /// <summary>
    /// Prefab references whose names are passed to PhotonNetwork.Instantiate, which loads prefabs
    /// by name. Awake spawns only ChapaJ1N4, ChapaJ2N6 and the ball from this set.
    /// </summary>
    [SerializeField]
    public GameObject PorteroJ1;

    [SerializeField]
    public GameObject ChapaJ1N1;

    [SerializeField]
    public GameObject ChapaJ1N2;

    [SerializeField]
    public GameObject ChapaJ1N3;

    [SerializeField]
    public GameObject ChapaJ1N4;
    [SerializeField]
    public GameObject ChapaJ1N5;

    [SerializeField]
    public GameObject ChapaJ1N6;

    [SerializeField]
    public GameObject ChapaJ1N7;

    [SerializeField]
    public GameObject ChapaJ1N8;
    [SerializeField]
    public GameObject ChapaJ1N9;

    [SerializeField]
    public GameObject PorteroJ2;

    [SerializeField]
    public GameObject ChapaJ2N1;

    [SerializeField]
    public GameObject ChapaJ2N2;

    [SerializeField]
    public GameObject ChapaJ2N3;

    [SerializeField]
    public GameObject ChapaJ2N4;
    [SerializeField]
    public GameObject ChapaJ2N5;

    [SerializeField]
    public GameObject ChapaJ2N6;

    [SerializeField]
    public GameObject ChapaJ2N7;

    [SerializeField]
    public GameObject ChapaJ2N8;
    [SerializeField]
    public GameObject ChapaJ2N9;

    [SerializeField]  //pelota a Instanciar
    public GameObject ball;


    /// <summary>
    /// Handles to networked instances. Only ChapaJ1N4Photon, ChapaJ2N6Photon and ballPhoton are
    /// assigned, each in Awake and each on only one of the two clients.
    /// </summary>
    private GameObject PorteroJ1Photon;

    private GameObject ChapaJ1N1Photon;

    private GameObject ChapaJ1N2Photon;

    private GameObject ChapaJ1N3Photon;

    private GameObject ChapaJ1N4Photon;
    private GameObject ChapaJ1N5Photon;

    private GameObject ChapaJ1N6Photon;

    private GameObject ChapaJ1N7Photon;

    private GameObject ChapaJ1N8Photon;
    private GameObject ChapaJ1N9Photon;

    private GameObject PorteroJ2Photon;

    private GameObject ChapaJ2N1Photon;

    private GameObject ChapaJ2N2Photon;

    private GameObject ChapaJ2N3Photon;

    private GameObject ChapaJ2N4Photon;
    private GameObject ChapaJ2N5Photon;

    private GameObject ChapaJ2N6Photon;

    private GameObject ChapaJ2N7Photon;

    private GameObject ChapaJ2N8Photon;
    private GameObject ChapaJ2N9Photon;

    private GameObject ballPhoton;

    [SerializeField]
    public Text player1ScoreText;
    [SerializeField]
    public Text player2ScoreText;

    /// <summary>
    /// The master raises these in PlayerScores. The other client only receives them through
    /// OnPhotonSerializeView.
    /// </summary>
    private int player1Score = 0;
    private int player2Score = 0;
    /// <summary>
    /// Changed only by terminarTurno in this class.
    /// </summary>
    private bool turnoPlayer1 = true;
    /// <summary>
    /// Records whether the master has already sent the activate RPC while two players are in the
    /// room. It is cleared whenever the room drops to one player, so a second player joining again
    /// brings back the whistle and the activation.
    /// </summary>
    private bool chapasActivadas = false;

    /// <summary>
    /// Goal limit read from the room property maxGoals. putGoles records whether that read has
    /// happened, so conseguirMaxGoals can retry it.
    /// </summary>
    private int maxGoles;
    private bool putGoles;
    /// <summary>
    /// Set when the first winner is sent, so a later goal does not send a second RPC_winner.
    /// </summary>
    private bool partidaTerminada = false;

    [Header("Mensajes Finales")]
    [SerializeField]
    public Text mensajeFinal;

    [SerializeField]
    public Text golesRojo;

    [SerializeField]
    public Text golesAzul;
    [SerializeField]
    public Image empateImage;

    [SerializeField]
    public Image rojoGanaImage;

    [SerializeField]
    public Image rojoPierdeImage;

    [SerializeField]
    public Image azulGanaImage;
    [SerializeField]
    public Image azulPierdeImage;

    [Header("Audio Effects")]
    [SerializeField]
    public AudioSource firstPitido;
    [SerializeField]
    public AudioSource lastPitido;
    [SerializeField]
    public AudioSource golAudio;

    [SerializeField]
    public AudioSource gol2Audio;

    [SerializeField]
    public AudioSource ambienteAudio;
    /// <summary>
    /// Filled in Start with the two goal sounds. RPC_Recolocate picks one of them at random.
    /// </summary>
    private List<AudioSource> golChoices;


    /// <summary>
    /// Each client spawns only its own cap, so it owns that PhotonView, and the master also owns
    /// the ball. These spawn points are the same ones RPC_Recolocate moves the caps back to after a
    /// goal.
    /// </summary>
    void Awake()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            ChapaJ1N4Photon = PhotonNetwork.Instantiate(ChapaJ1N4.name, new Vector3(3.1f, 2.8f, -21.6f), Quaternion.identity, 0);

            ballPhoton = PhotonNetwork.Instantiate(ball.name, new Vector3(0.3f, 5, 0.67f), Quaternion.identity, 0);
        }
        else
        {
            ChapaJ2N6Photon = PhotonNetwork.Instantiate(ChapaJ2N6.name, new Vector3(3.1f, 2.8f, 18.4f), Quaternion.identity, 0);
        }
    }


    /// <summary>
    /// Stops the music on the object tagged Music, starts the ambient sound and tries to read the
    /// goal limit. If the room has no maxGoals yet, putGoles stays false and conseguirMaxGoals
    /// keeps polling for it.
    /// </summary>
    void Start()
    {
        

        GameObject.FindGameObjectWithTag("Music").GetComponent<MusicClass>().StopMusic();
        ambienteAudio.Play();
        golChoices = new List<AudioSource>();
        golChoices.Add(golAudio);
        golChoices.Add(gol2Audio);

        if (PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"] != null)
        {
            // The property is unboxed straight to int, so it has to be stored in the room as an
            // int.
            maxGoles = (int)PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"];
            Debug.Log("Valor goles que obtenemos en el juego (Start) " + maxGoles);
            putGoles = true;
        }
        else
        {
            putGoles = false;
        }


    }

    /// <summary>
    /// Runs the connection check and goal-limit retry every physics step.
    /// </summary>
    void FixedUpdate()
    {
        ambosJugadoresConectadosActivarChapas();
        conseguirMaxGoals();
    }

    void Update()
    {
        pulsarEscParaSalir();
    }

    /// <summary>
    /// Retries the goal-limit read until it succeeds once, waiting while the property is still
    /// missing.
    /// </summary>
    private void conseguirMaxGoals()
    {
        if (putGoles == false && PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"] != null)
        {
            maxGoles = (int)PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"];
            putGoles = true;
            Debug.Log("Valor goles que obtenemos en el juego (update) " + maxGoles);
        }
    }

    /// <summary>
    /// Runs on the master only. With one player in the room it sends the team-1 disable RPC to
    /// itself on every physics step. When a second player is present it sends the enable-all RPC to
    /// everyone once and plays the opening whistle.
    /// </summary>
    private void ambosJugadoresConectadosActivarChapas()
    {
        if (PhotonNetwork.IsMasterClient == false)
            return;

        if (PhotonNetwork.CurrentRoom.PlayerCount <= 1)
        {
            this.photonView.RPC("RPC_desactivarTargetIndicatorTodasChapasEquipo", RpcTarget.MasterClient, "chapaEquipo1");
            chapasActivadas = false;
    
        }

        if (PhotonNetwork.CurrentRoom.PlayerCount >= 2)
        {
            if (!chapasActivadas)
            {
                this.photonView.RPC("RPC_activarTargetIndicatorTodasChapas", RpcTarget.All);
                chapasActivadas = true;
                firstPitido.Play();

            }
        }
    }

    /// <summary>
    /// Leaves the room and loads the menu on the frame Escape is pressed; polled from Update, once a
    /// frame, so no GetKeyDown is missed.
    /// </summary>
    private void pulsarEscParaSalir()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LoadLevel("MainMenu");
        }
    }

    /// <summary>
    /// The turn passes only when a cap of the moving player's own team was hit. With player 1 to
    /// move, the tag chapaEquipo1 hands the turn to player 2, and any other tag keeps it with
    /// player 1; the same holds for player 2 with chapaEquipo2.
    /// </summary>
    public void terminarTurno(string chapaColisionTag)
    {
        if (this.turnoPlayer1 == true)
        {
            if (chapaColisionTag == "chapaEquipo1")
            {
                this.turnoPlayer1 = false;
            }
            else
            {
                this.turnoPlayer1 = true;
            }
        }
        else
        {
            if (chapaColisionTag == "chapaEquipo2")
            {
                this.turnoPlayer1 = true;
            }
            else
            {
                this.turnoPlayer1 = false;
            }
        }

    }

    /// <summary>
    /// Sent to all clients by the master when the second player arrives. It turns the indicator on
    /// for every cap of both teams.
    /// </summary>
    [PunRPC]
    private void RPC_activarTargetIndicatorTodasChapas()
    {
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo1");
        foreach (GameObject chapa in chapasEquipo)
        {
            {
                chapa.GetComponent<TargetIndicator>().enabled = true;
           }
        }

        chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo2");
        foreach (GameObject chapa in chapasEquipo)
        {
            {
                chapa.GetComponent<TargetIndicator>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Stops the agents of caps that are currently selectable before turning off the indicators of
    /// both teams.
    /// </summary>
    [PunRPC]
    private void RPC_desactivarTargetIndicatorTodasChapas()
    {
        desactivarAgentes();
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo1");
        foreach (GameObject chapa in chapasEquipo)
        {
            chapa.GetComponent<TargetIndicator>().enabled = false;
        }

       chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo2");
        foreach (GameObject chapa in chapasEquipo)
        {
            chapa.GetComponent<TargetIndicator>().enabled = false;
        }
    }

    /// <summary>
    /// Only the given tag's indicators are turned off, but desactivarAgentes still stops active
    /// agents on both teams.
    /// </summary>
    [PunRPC]
    private void RPC_desactivarTargetIndicatorTodasChapasEquipo(string tagChapas)
    {
        desactivarAgentes();
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag(tagChapas);
        foreach (GameObject chapa in chapasEquipo)
        {
            chapa.GetComponent<TargetIndicator>().enabled = false;
        }
    }


    /// <summary>
    /// For both teams it touches only caps whose TargetIndicator exists and is enabled. Their color
    /// goes back to the original, and a running NavMeshAgent is stopped and then disabled, which
    /// drops any pending move. Caps with a disabled indicator keep their agent as it is.
    /// </summary>
    public void desactivarAgentes()
    {
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo1");
        foreach (GameObject chapa in chapasEquipo)
        {
            if (chapa.GetComponent<TargetIndicator>() != null)
            {
                if (chapa.GetComponent<TargetIndicator>().enabled == true)
                {
                    chapa.GetComponent<TargetIndicator>().SetColorOriginal();
                    if (chapa.GetComponent<NavMeshAgent>().enabled == true)
                    {
                        chapa.GetComponent<NavMeshAgent>().isStopped = true;
                        chapa.GetComponent<NavMeshAgent>().enabled = false;
                    }
                }
            }
                
        }

        chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo2");
        foreach (GameObject chapa in chapasEquipo)
        {
            if (chapa.GetComponent<TargetIndicator>() != null)
            {
                if (chapa.GetComponent<TargetIndicator>().enabled == true)
                {
                   
                    chapa.GetComponent<TargetIndicator>().SetColorOriginal();
                    if (chapa.GetComponent<NavMeshAgent>().enabled == true)
                    {
                        chapa.GetComponent<NavMeshAgent>().isStopped = true;
                        chapa.GetComponent<NavMeshAgent>().enabled = false;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Single-team version that resets the color and stops the agent whether or not the indicator
    /// is enabled.
    /// </summary>
    public void desactivarAgentesEquipo(string chapasEquipo)
    {
        GameObject[] chapas = GameObject.FindGameObjectsWithTag(chapasEquipo);
        foreach (GameObject chapa in chapas)
        {
            if (chapa.GetComponent<TargetIndicator>() != null)
            {
               
                    chapa.GetComponent<TargetIndicator>().SetColorOriginal();
                    if (chapa.GetComponent<NavMeshAgent>().enabled == true)
                    {
                        chapa.GetComponent<NavMeshAgent>().isStopped = true;
                        chapa.GetComponent<NavMeshAgent>().enabled = false;
                    }
            }
        }
    }


    public void recolocateCups()
    {
        Debug.Log("Se recolocan las chapas");
    }


    public void recolocateCupsPhoton()
    {

        if (PhotonNetwork.LocalPlayer.IsMasterClient)
        {
        }

        else
        {
        }


        Debug.Log("Se recolocan las chapas");
    }

    /// <summary>
    /// Runs on every client after a goal. Random.Range with int bounds excludes the upper bound, so
    /// with two sounds the index is 0 or 1. Agents are stopped before the first cap found for each
    /// tag is moved back to its Awake spawn point.
    /// </summary>
    [PunRPC]
    public void RPC_Recolocate()
    {
        int choices = golChoices.Count;
        int choice = UnityEngine.Random.Range(0, choices);
        AudioSource audio = golChoices[choice];
        audio.Play();
        desactivarAgentes();

        GameObject[] chapasE1 = GameObject.FindGameObjectsWithTag("chapaEquipo1");
        chapasE1[0].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, -21.6f);


        GameObject[] chapasE2 = GameObject.FindGameObjectsWithTag("chapaEquipo2");
        chapasE2[0].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, 18.4f);

    }


    /// <summary>
    /// Runs on the master only. playerNum 1 credits player 1, and any other value credits player 2.
    /// The ball is stopped while the score and the win check are handled, then restarted before
    /// every client is told to move the caps back.
    /// </summary>
    public void PlayerScores(int playerNum)
    {
        if (PhotonNetwork.IsMasterClient == false)
            return;

        // This local variable hides the ball prefab field inside this method.
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        BallController_Real controller = ball.GetComponent<BallController_Real>();
        controller.StopBallMovement();

        if (playerNum == 1)
        {
            player1Score++;
            player1ScoreText.text = player1Score.ToString();
        }
        else
        {
            player2Score++;
            player2ScoreText.text = player2Score.ToString();
        }

        // Win check runs after the increment; with maxGoles 3, a score of 3-1 ends the match. The
        // reset RPC below is still sent after a win, and partidaTerminada keeps a later goal from
        // sending a winner again.
        if (!partidaTerminada && (player1Score >= maxGoles || player2Score >= maxGoles))
        {
            partidaTerminada = true;
            if (player1Score > player2Score)
            {       
                this.photonView.RPC("RPC_winner", RpcTarget.All, "player1");              
            }
            else
            {
                this.photonView.RPC("RPC_winner", RpcTarget.All, "player2");               
            }

        }
        
        controller.StartBallMovement();
        this.photonView.RPC("RPC_Recolocate", RpcTarget.All);

    }

    /// <summary>
    /// Runs on the master only and is called by TimerScript_Real when time runs out. Equal scores
    /// send empate; otherwise the higher score wins, so 2-1 sends player1.
    /// </summary>
    public void calcularResultado()
    {
        if (PhotonNetwork.IsMasterClient == false)
            return;
        if (player1Score == player2Score)
        {           
            this.photonView.RPC("RPC_winner", RpcTarget.All, "empate");
        }
        else if (player1Score > player2Score)
        {      
            this.photonView.RPC("RPC_winner", RpcTarget.All, "player1");
        }
        else
        {           
            this.photonView.RPC("RPC_winner", RpcTarget.All, "player2");
        }
    }


    /// <summary>
    /// Photon calls this regularly. The owner of this PhotonView writes and the other side reads,
    /// and the two reads must stay in the same order as the two writes. The reader updates its own
    /// score labels here because PlayerScores returns early on non-master clients.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

        if (stream.IsWriting)
        {
            stream.SendNext(player1Score);
            stream.SendNext(player2Score);
        }
        else
        {
            player1Score = (int)stream.ReceiveNext();
            player2Score = (int)stream.ReceiveNext();
            player1ScoreText.text = player1Score.ToString();
            player2ScoreText.text = player2Score.ToString();
        }
    }

    /// <summary>
    /// Each client shows the result from its own side: the master as player 1 (red), the other
    /// client as player 2 (blue). For winner player2 the master shows Perdedor Player1, the red
    /// losing image, and the other client shows Ganador Player2, the blue winning image. An unknown
    /// string only plays the whistle and stops the ambient sound.
    /// </summary>
    [PunRPC]
    public void RPC_winner(string winner)
    {
        lastPitido.Play();
        ambienteAudio.Stop();
        if (winner == "player1")
        {
            if (PhotonNetwork.IsMasterClient)
            {
                StartCoroutine(DisplayFinalImage("Ganador Player1"));
            }
            else
            {
                StartCoroutine(DisplayFinalImage("Perdedor Player2"));
            }
        }
        if (winner == "player2")
        {
            if (PhotonNetwork.IsMasterClient)
            {
                StartCoroutine(DisplayFinalImage("Perdedor Player1"));
            }
            else
            {
                StartCoroutine(DisplayFinalImage("Ganador Player2"));
            }
        }
        if(winner == "empate")
        {
            if (PhotonNetwork.IsMasterClient)
            {
                StartCoroutine(DisplayFinalImage("Empate"));
            }
            else
            {
                StartCoroutine(DisplayFinalImage("Empate"));
            }
        }
    }


    /// <summary>
    /// After a one-second pause it copies the live score labels into the red and blue final
    /// counters and turns on the image that matches the message. mensajeFinal receives the message
    /// text but stays hidden. Fifteen seconds later the non-master leaves, and the master stays
    /// until OnPlayerLeftRoom fires for that departure.
    /// </summary>
    IEnumerator DisplayFinalImage(string message)
    {
        yield return new WaitForSeconds(1f);
        golesRojo.text = player1ScoreText.text;
        golesRojo.gameObject.SetActive(true);
        golesAzul.text = player2ScoreText.text;
        golesAzul.gameObject.SetActive(true);
        if (message == "Ganador Player1")
        {
            rojoGanaImage.gameObject.SetActive(true);
        }
        if (message == "Ganador Player2")
        {
            azulGanaImage.gameObject.SetActive(true);
        }
        if(message == "Perdedor Player1")
        {
            rojoPierdeImage.gameObject.SetActive(true);
        }
        if(message == "Perdedor Player2")
        {
            azulPierdeImage.gameObject.SetActive(true);
        }
        if (message == "Empate")
        {
            empateImage.gameObject.SetActive(true);
        }
        mensajeFinal.gameObject.SetActive(false);
        mensajeFinal.text = message;
        yield return new WaitForSeconds(15f);
        if (PhotonNetwork.IsMasterClient == false)
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LoadLevel("MainMenu");
        }

    }
     





    /// <summary>
    /// Sends either client back to MainMenu as soon as the other player leaves. This is also how
    /// the master leaves after the result screen.
    /// </summary>
    public override void OnPlayerLeftRoom(Player other)
    {
        Debug.Log("OnPlayerLeftRoom() " + other.NickName); // seen when other disconnects
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LoadLevel("MainMenu");
    }
    

}
