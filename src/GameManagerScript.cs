/*
 * Runs a two-player match over Photon. In Awake each client spawns its own team through
 * PhotonNetwork.Instantiate, and the master client also spawns the ball. Each physics step the
 * master checks the player count; once two players are in, it turns on the pieces' target
 * indicators on every client, enables the turn manager and plays the first whistle. A goal is
 * recorded through PlayerScores on the master, which counts it, tests the end against the room's
 * "maxGoals" property and broadcasts reset and result RPCs that every client runs. Leaving by
 * Escape, by the end timer or because the other player left always loads MainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.AI;
using UnityEngine.UI;



public class GameManagerScript : MonoBehaviourPunCallbacks, IPunObservable
{
    /// <summary>
    /// Prefab references for the team the master client spawns. Only their names are used, because
    /// PhotonNetwork.Instantiate looks prefabs up by name.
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

    /// <summary>
    /// Prefab references for the team the non-master client spawns in Awake.
    /// </summary>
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

    [SerializeField]
    public GameObject ball;

    /// <summary>
    /// Networked instances created in Awake. On any one client only its own team's fields are
    /// assigned: the J1 set and ballPhoton on the master, the J2 set elsewhere. The other set stays
    /// null.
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

    /// <summary>
    /// Score labels shown during play. DisplayFinalImage also copies their text into the end
    /// screen, so they must hold the current score when the match ends.
    /// </summary>
    public Text player1ScoreText;
    public Text player2ScoreText;
    /// <summary>
    /// Written by PlayerScores on the master and overwritten on the other client from
    /// OnPhotonSerializeView.
    /// </summary>
    private int player1Score = 0;
    private int player2Score = 0;
    /// <summary>
    /// Goal limit read from the room's "maxGoals" property. It stays 0 until that property has been
    /// read, and with 0 the end test in PlayerScores passes on the first goal.
    /// </summary>
    private int maxGoles;
    /// <summary>
    /// True once maxGoles has been read. It stops conseguirMaxGoals from reading the property
    /// again.
    /// </summary>
    private bool putGoles = false;
    /// <summary>
    /// Set when PlayerScores sends a winner, so later goals cannot send another one.
    /// </summary>
    private bool partidaTerminada = false;
    public TurnManagerScript turnManager;
    /// <summary>
    /// Changed only by terminarTurno.
    /// </summary>
    private bool turnoPlayer1 = true;
    /// <summary>
    /// Lets the master send the activate RPC once per time the room reaches two players, instead of
    /// on every physics step.
    /// </summary>
    private bool chapasActivadas = false;

    [Header("Mensajes Finales")]
    public Text mensajeFinal;
    public Text golesRojo;
    public Text golesAzul;
    public Image empateImage;
    public Image rojoGanaImage;
    public Image rojoPierdeImage;
    public Image azulGanaImage;
    public Image azulPierdeImage;

    [Header("Audio Effects")]
    public AudioSource firstPitido;
    public AudioSource lastPitido;
    public AudioSource golAudio;
    public AudioSource gol2Audio;
    public AudioSource ambienteAudio;
    /// <summary>
    /// Filled in Start with the two goal sounds; RPC_Recolocate picks one at random.
    /// </summary>
    private List<AudioSource> golChoices;

    /// <summary>
    /// Runs before Start on each client, so every piece exists locally before scores or resets
    /// touch them. Objects made with PhotonNetwork.Instantiate belong to the client that made them,
    /// so each client owns its own team and the master also owns the ball.
    /// </summary>
    private void Awake() {
        if (PhotonNetwork.IsMasterClient)
        {
            
            PorteroJ1Photon = PhotonNetwork.Instantiate(this.PorteroJ1.name, new Vector3(2f, 4.419748f, -120.96f), Quaternion.identity, 0);
            ChapaJ1N1Photon = PhotonNetwork.Instantiate(this.ChapaJ1N1.name, new Vector3(-34.9f, 2.8f, -66.5f), Quaternion.identity, 0);
            ChapaJ1N2Photon = PhotonNetwork.Instantiate(this.ChapaJ1N2.name, new Vector3(-34.9f, 2.8f, -45.7f), Quaternion.identity, 0);
            ChapaJ1N3Photon = PhotonNetwork.Instantiate(this.ChapaJ1N3.name, new Vector3(-34.9f, 2.8f, -21.6f), Quaternion.identity, 0);
            ChapaJ1N4Photon = PhotonNetwork.Instantiate(this.ChapaJ1N4.name, new Vector3(3.1f, 2.8f, -21.6f), Quaternion.identity, 0);
            ChapaJ1N5Photon = PhotonNetwork.Instantiate(this.ChapaJ1N5.name, new Vector3(3.1f, 2.8f, -45.7f), Quaternion.identity, 0);
            ChapaJ1N6Photon = PhotonNetwork.Instantiate(this.ChapaJ1N6.name, new Vector3(3.1f, 2.8f, -66.5f), Quaternion.identity, 0);
            ChapaJ1N7Photon = PhotonNetwork.Instantiate(this.ChapaJ1N7.name, new Vector3(35.6f, 2.8f, -66.5f), Quaternion.identity, 0);
            ChapaJ1N8Photon = PhotonNetwork.Instantiate(this.ChapaJ1N8.name, new Vector3(35.6f, 2.8f, -45.7f), Quaternion.identity, 0);
            ChapaJ1N9Photon = PhotonNetwork.Instantiate(this.ChapaJ1N9.name, new Vector3(35.6f, 2.8f, -21.6f), Quaternion.identity, 0);
            ballPhoton = PhotonNetwork.Instantiate(this.ball.name, new Vector3(0.3f, 5, 0.67f), Quaternion.identity, 0);
            
        }
        else
        {
            
            PorteroJ2Photon = PhotonNetwork.Instantiate(this.PorteroJ2.name, new Vector3(2f, 4.419748f, 119.8f), Quaternion.identity, 0);
            ChapaJ2N1Photon = PhotonNetwork.Instantiate(this.ChapaJ2N1.name, new Vector3(-34.9f, 2.8f, 18.4f), Quaternion.identity, 0);
            ChapaJ2N2Photon = PhotonNetwork.Instantiate(this.ChapaJ2N2.name, new Vector3(-34.9f, 2.8f, 39.2f), Quaternion.identity, 0);
            ChapaJ2N3Photon = PhotonNetwork.Instantiate(this.ChapaJ2N3.name, new Vector3(-34.9f, 2.8f, 63.3f), Quaternion.identity, 0);
            ChapaJ2N4Photon = PhotonNetwork.Instantiate(this.ChapaJ2N4.name, new Vector3(3.1f, 2.8f, 63.3f), Quaternion.identity, 0);
            ChapaJ2N5Photon = PhotonNetwork.Instantiate(this.ChapaJ2N5.name, new Vector3(3.1f, 2.8f, 39.2f), Quaternion.identity, 0);
            ChapaJ2N6Photon = PhotonNetwork.Instantiate(this.ChapaJ2N6.name, new Vector3(3.1f, 2.8f, 18.4f), Quaternion.identity, 0);
            ChapaJ2N7Photon = PhotonNetwork.Instantiate(this.ChapaJ2N7.name, new Vector3(35.6f, 2.8f, 18.4f), Quaternion.identity, 0);
            ChapaJ2N8Photon = PhotonNetwork.Instantiate(this.ChapaJ2N8.name, new Vector3(35.6f, 2.8f, 39.2f), Quaternion.identity, 0);
            ChapaJ2N9Photon = PhotonNetwork.Instantiate(this.ChapaJ2N9.name, new Vector3(35.6f, 2.8f, 63.3f), Quaternion.identity, 0);
        }
        
    }
    
    /// <summary>
    /// Throws if no object tagged "Music" with a MusicClass exists in the scene.
    /// </summary>
    private void Start()
    {
        GameObject.FindGameObjectWithTag("Music").GetComponent<MusicClass>().StopMusic();
        ambienteAudio.Play();
        golChoices = new List<AudioSource>();
        golChoices.Add(golAudio);
        golChoices.Add(gol2Audio);
        
        // The property may not be set yet when the scene starts. In that case putGoles stays false
        // and conseguirMaxGoals keeps trying from FixedUpdate. The cast throws if the stored value
        // is not a boxed int.
        if (PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"] != null)
        {
            maxGoles = (int)PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"];
            Debug.Log("Valor goles que obtenemos en el juego (Start) "+maxGoles);
            putGoles = true;
        }
        else
        {
            putGoles = false;
        }
    }

    /// <summary>
    /// Both checks run every physics step. Each one returns early on the cases where it has nothing
    /// to do.
    /// </summary>
    private void FixedUpdate()
    {
        ambosJugadoresConectadosActivarChapas();
        conseguirMaxGoals();
    }

    private void Update()
    {
        pulsarEscParaSalir();
    }
    
    /// <summary>
    /// Runs until maxGoles has been read once, waiting while the "maxGoals" property is still
    /// absent.
    /// </summary>
    private void conseguirMaxGoals(){

        if(putGoles==false && PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"] != null){
            maxGoles = (int)PhotonNetwork.CurrentRoom.CustomProperties["maxGoals"];
            putGoles = true;
            Debug.Log("Valor goles que obtenemos en el juego (update) "+maxGoles);
        }
    }

	/// <summary>
	/// Only the master decides when play starts or stops. The other client learns of the change
	/// only through the RPCs sent here.
	/// </summary>
	private void ambosJugadoresConectadosActivarChapas() {
        
        if(!PhotonNetwork.IsMasterClient){
            return;
        }
		//desactivar si se desconecta uno
		if (PhotonNetwork.CurrentRoom.PlayerCount <=1) {
            
            // While the room holds one player, this RPC is sent on every physics step. It goes to
            // the master itself and clears team 1's indicators and every active agent there.
            this.photonView.RPC("RPC_desactivarTargetIndicatorTodasChapasEquipo", RpcTarget.MasterClient,"chapaEquipo1");
            // Clearing the flag lets the activate branch run again if the player count climbs back
            // to two.
            chapasActivadas = false;
			
		}

		//activar si estan los dos conectados
		if (PhotonNetwork.CurrentRoom.PlayerCount >=2) {
            
            if(chapasActivadas==false){
                // RpcTarget.All runs the method on the master as well, so both clients enable the
                // indicators on every piece they can find by tag.
                this.photonView.RPC("RPC_activarTargetIndicatorTodasChapas", RpcTarget.All);
                chapasActivadas=true;
                turnManager.enabled = true;
                firstPitido.Play();
            }
            
		}
    }

    /// <summary>
    /// Leaves the Photon room first and then loads the menu scene locally.
    /// </summary>
    private void pulsarEscParaSalir(){
        
        // Polled from Update, once a frame, so no GetKeyDown is missed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LoadLevel("MainMenu");
        }
    }

    
    /// <summary>
    /// The turn changes only when the piece tag belongs to the side that is playing. For example,
    /// if it is player 1's turn and the tag is "chapaEquipo1", the turn passes to player 2;
    /// "chapaEquipo2" or any other tag keeps it with player 1. The same holds the other way for
    /// player 2.
    /// </summary>
    public void terminarTurno(string chapaColisionTag){


        if(turnoPlayer1){
            if(chapaColisionTag=="chapaEquipo1"){
                turnoPlayer1=false;
            }else{
                turnoPlayer1=true;
            }
        }else{
            if(chapaColisionTag=="chapaEquipo2"){
                turnoPlayer1=true;
            }else{
                turnoPlayer1=false;
            }
        }

		
	}

    //activar y desactivar targetIndicator de los equipos
    [PunRPC]
    private void RPC_activarTargetIndicatorTodasChapas() {

		// Every object carrying either tag must have a TargetIndicator, since GetComponent is used
		// here without a null check.
		GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo1");
		
        foreach(GameObject chapa in chapasEquipo){
            chapa.GetComponent<TargetIndicator>().enabled = true;
        }

        chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo2");
		
        foreach(GameObject chapa in chapasEquipo){
            chapa.GetComponent<TargetIndicator>().enabled = true;
        }
		
	}

    [PunRPC]
    private void RPC_desactivarTargetIndicatorTodasChapas() {

		// Runs before the indicators are disabled. desactivarAgentes only handles pieces whose
		// indicator is still enabled, so the other order would skip every piece.
		desactivarAgentes();
		
		GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo1");
		
        foreach(GameObject chapa in chapasEquipo){
            chapa.GetComponent<TargetIndicator>().enabled = false;
        }

        chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo2");
		
        foreach(GameObject chapa in chapasEquipo){
            chapa.GetComponent<TargetIndicator>().enabled = false;
        }
		
	}

    [PunRPC]
    private void RPC_desactivarTargetIndicatorTodasChapasEquipo(string tagChapas) {

		// Clears agents on both teams, even though only the team named by tagChapas has its
		// indicators disabled.
		desactivarAgentes();
		
		GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag(tagChapas);
		
        foreach(GameObject chapa in chapasEquipo){
            chapa.GetComponent<TargetIndicator>().enabled = false;
        }

		
	}

    //desactivar todos los agentes
    public void desactivarAgentes(){


		// Only pieces with an enabled TargetIndicator get their colour restored and their agent
		// halted. Pieces with a disabled indicator keep their agent running. Each tagged piece
		// must also carry a NavMeshAgent.
		GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo1");
	
		foreach(GameObject chapa in chapasEquipo){
			if(chapa.GetComponent<TargetIndicator>()!=null){
				if(chapa.GetComponent<TargetIndicator>().enabled){
					chapa.GetComponent<TargetIndicator>().SetColorOriginal();
					if(chapa.GetComponent<NavMeshAgent>().enabled){
						// The agent is stopped while it is still enabled, because it is disabled
						// on the next line.
						chapa.GetComponent<NavMeshAgent>().isStopped = true;
						chapa.GetComponent<NavMeshAgent>().enabled = false;
					}
				}
			}
		}

		chapasEquipo = GameObject.FindGameObjectsWithTag("chapaEquipo2");
	
		foreach(GameObject chapa in chapasEquipo){
			if(chapa.GetComponent<TargetIndicator>()!=null){
				if(chapa.GetComponent<TargetIndicator>().enabled){
					chapa.GetComponent<TargetIndicator>().SetColorOriginal();
					if(chapa.GetComponent<NavMeshAgent>().enabled){
						chapa.GetComponent<NavMeshAgent>().isStopped = true;
						chapa.GetComponent<NavMeshAgent>().enabled = false;
					}
				}
			}
		}
	}

    /// <summary>
    /// Unlike desactivarAgentes, this resets every piece of the named team whether or not its
    /// indicator is enabled.
    /// </summary>
    public void desactivarAgentesEquipo(string chapasEquipo){

		GameObject[] chapas = GameObject.FindGameObjectsWithTag(chapasEquipo);
	
		foreach(GameObject chapa in chapas){
			if(chapa.GetComponent<TargetIndicator>()!=null){
				chapa.GetComponent<TargetIndicator>().SetColorOriginal();
				if(chapa.GetComponent<NavMeshAgent>().enabled){
					chapa.GetComponent<NavMeshAgent>().isStopped = true;
					chapa.GetComponent<NavMeshAgent>().enabled = false;
				}
			
			}
		}
	}

    //pone las chapas en su posicion inicial
    public void recolocateCups(){

        desactivarAgentes();

        
        // Positions are assigned by array index. The tag search returns the pieces in no set order,
        // so they are sorted by view id, which follows the spawn order in Awake: index 0 is the
        // goalkeeper. At least ten objects must carry the tag, otherwise indexing throws.
        GameObject[] listaChapasJ1 = GameObject.FindGameObjectsWithTag("chapaEquipo1").OrderBy(c => c.GetComponent<PhotonView>().ViewID).ToArray();
        // Team 1 returns to the same layout Awake spawned, on the negative-z half, except that the
        // goalkeeper goes to height 4 instead of 4.419748.
        listaChapasJ1[0].GetComponent<PhotonView>().transform.position = new Vector3(2f, 4f, -120.96f);
        listaChapasJ1[1].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, -66.5f);
        listaChapasJ1[2].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, -45.7f);
        listaChapasJ1[3].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, -21.6f);
        listaChapasJ1[4].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, -21.6f);
        listaChapasJ1[5].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, -45.7f);
        listaChapasJ1[6].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, -66.5f);
        listaChapasJ1[7].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, -66.5f);
        listaChapasJ1[8].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, -45.7f);
        listaChapasJ1[9].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, -21.6f);


        // Team 2 mirrors team 1 on the positive-z half. Sorting works the same way, so index 0 is
        // again the goalkeeper spawned first in Awake.
        GameObject[] listaChapasJ2 = GameObject.FindGameObjectsWithTag("chapaEquipo2").OrderBy(c => c.GetComponent<PhotonView>().ViewID).ToArray();
        listaChapasJ2[0].GetComponent<PhotonView>().transform.position = new Vector3(2f, 4f, 119.8f);
        listaChapasJ2[1].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, 18.4f);
        listaChapasJ2[2].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, 39.2f);
        listaChapasJ2[3].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, 63.3f);
        listaChapasJ2[4].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, 63.3f);
        listaChapasJ2[5].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, 39.2f);
        listaChapasJ2[6].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, 18.4f);
        listaChapasJ2[7].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, 18.4f);
        listaChapasJ2[8].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 3f, 39.2f);
        listaChapasJ2[9].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, 63.3f);

        Debug.Log("Se recolocan las chapas");
        
	}

    /// <summary>
    /// Each client moves only the pieces it spawned, through the fields Awake set. It branches on
    /// the master the same way Awake did, so it never touches the fields that are null on this
    /// client.
    /// </summary>
    public void recolocateCupsPhoton(){

        if(PhotonNetwork.LocalPlayer.IsMasterClient){
            desactivarAgentes();
            PorteroJ1Photon.transform.position = new Vector3(2f, 4f, -120.96f);
            ChapaJ1N1Photon.transform.position = new Vector3(-34.9f, 2.8f, -66.5f);
            ChapaJ1N2Photon.transform.position = new Vector3(-34.9f, 2.8f, -45.7f);
            ChapaJ1N3Photon.transform.position = new Vector3(-34.9f, 2.8f, -21.6f);
            ChapaJ1N4Photon.transform.position = new Vector3(3.1f, 2.8f, -21.6f);
            ChapaJ1N5Photon.transform.position = new Vector3(3.1f, 2.8f, -45.7f);
            ChapaJ1N6Photon.transform.position = new Vector3(3.1f, 2.8f, -66.5f);
            ChapaJ1N7Photon.transform.position = new Vector3(35.6f, 2.8f, -66.5f);
            ChapaJ1N8Photon.transform.position = new Vector3(35.6f, 2.8f, -45.7f);
            ChapaJ1N9Photon.transform.position = new Vector3(35.6f, 2.8f, -21.6f);
        }else{
            desactivarAgentes();
        
            GameObject[] listaChapasJ2 = GameObject.FindGameObjectsWithTag("chapaEquipo2");

            PorteroJ2Photon.transform.position = new Vector3(2f, 4f, 119.8f);
            ChapaJ2N1Photon.transform.position = new Vector3(-34.9f, 2.8f, 18.4f);
            ChapaJ2N2Photon.transform.position = new Vector3(-34.9f, 2.8f, 39.2f);
            ChapaJ2N3Photon.transform.position = new Vector3(-34.9f, 2.8f, 63.3f);
            ChapaJ2N4Photon.transform.position = new Vector3(3.1f, 2.8f, 63.3f);
            ChapaJ2N5Photon.transform.position = new Vector3(3.1f, 2.8f, 39.2f);
            ChapaJ2N6Photon.transform.position = new Vector3(3.1f, 2.8f, 18.4f);
            ChapaJ2N7Photon.transform.position = new Vector3(35.6f, 2.8f, 18.4f);
            ChapaJ2N8Photon.transform.position = new Vector3(35.6f, 3f, 39.2f);
            ChapaJ2N9Photon.transform.position = new Vector3(35.6f, 2.8f, 63.3f);
        }
        
        Debug.Log("Se recolocan las chapas");
        
	}

    /// <summary>
    /// Runs on every client when PlayerScores sends it. Each client picks its goal sound on its
    /// own, so the two clients may play different sounds.
    /// </summary>
    [PunRPC]
    public void RPC_Recolocate(){

        int cuantos = golChoices.Count;
        // The int overload of Random.Range excludes the upper bound. With two sounds, cuantos is 2
        // and whichOne is 0 or 1.
        int whichOne = Random.Range(0, cuantos);
        AudioSource aS = golChoices[whichOne];
        aS.Play();

        // Agents are halted before the pieces are moved, so no piece keeps walking toward an old
        // target after the reset.
        desactivarAgentes();

        
        GameObject[] listaChapasJ1 = GameObject.FindGameObjectsWithTag("chapaEquipo1").OrderBy(c => c.GetComponent<PhotonView>().ViewID).ToArray();
        listaChapasJ1[0].GetComponent<PhotonView>().transform.position = new Vector3(2f, 4f, -120.96f);
        listaChapasJ1[1].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, -66.5f);
        listaChapasJ1[2].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, -45.7f);
        listaChapasJ1[3].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, -21.6f);
        listaChapasJ1[4].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, -21.6f);
        listaChapasJ1[5].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, -45.7f);
        listaChapasJ1[6].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, -66.5f);
        listaChapasJ1[7].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, -66.5f);
        listaChapasJ1[8].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, -45.7f);
        listaChapasJ1[9].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, -21.6f);


        GameObject[] listaChapasJ2 = GameObject.FindGameObjectsWithTag("chapaEquipo2").OrderBy(c => c.GetComponent<PhotonView>().ViewID).ToArray();

        listaChapasJ2[0].GetComponent<PhotonView>().transform.position = new Vector3(2f, 4f, 119.8f);
        listaChapasJ2[1].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, 18.4f);
        listaChapasJ2[2].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, 39.2f);
        listaChapasJ2[3].GetComponent<PhotonView>().transform.position = new Vector3(-34.9f, 2.8f, 63.3f);
        listaChapasJ2[4].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, 63.3f);
        listaChapasJ2[5].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, 39.2f);
        listaChapasJ2[6].GetComponent<PhotonView>().transform.position = new Vector3(3.1f, 2.8f, 18.4f);
        listaChapasJ2[7].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, 18.4f);
        listaChapasJ2[8].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 3f, 39.2f);
        listaChapasJ2[9].GetComponent<PhotonView>().transform.position = new Vector3(35.6f, 2.8f, 63.3f);
	}

    
    /// <summary>
    /// Only the master counts goals. On other clients the call does nothing, and their labels
    /// change only through OnPhotonSerializeView.
    /// </summary>
    public void PlayerScores(int playerNum) {
        if(!PhotonNetwork.IsMasterClient){
            return;
        }
        // Throws if no object is tagged "Ball" or if it has no BallController.
        GameObject ballS = GameObject.FindGameObjectWithTag("Ball");
        BallController bS = ballS.GetComponent<BallController>();
        bS.StopBallMovement();
        if (playerNum == 1) {
            player1Score++;
            player1ScoreText.text = player1Score.ToString();
        } else {
            player2Score++;
            player2ScoreText.text = player2Score.ToString();
        }

        // Ends the match once either side reaches maxGoles; the second test is player2Score >=
        // maxGoles written as a negation. With maxGoles 3: a 3-1 score sends "player1", and a 2-3
        // score sends "player2". Play goes on after that, so partidaTerminada keeps a later goal
        // from sending a winner again.
        if(!partidaTerminada && (player1Score>=maxGoles || !(player2Score < maxGoles))){
            partidaTerminada = true;
            // Only the scorer's count rises, so the side that first reaches the limit leads and
            // ties cannot happen here. calcularResultado is the only path that can send "empate".
            if(player1Score>player2Score){
                this.photonView.RPC("RPC_winner", RpcTarget.All, "player1");
            }else{
                this.photonView.RPC("RPC_winner", RpcTarget.All, "player2");
            }
        }

        // Ball movement resumes and the pieces are reset on every client even after a winner has
        // been sent, which is why partidaTerminada guards the end test.
        bS.StartBallMovement();
        this.photonView.RPC("RPC_Recolocate", RpcTarget.All);
    }

    /// <summary>
    /// Decides the result from the current scores, for example 2-2 sends "empate" and 3-1 sends
    /// "player1". It does not set partidaTerminada, so a later call to PlayerScores can still send
    /// a winner.
    /// </summary>
    public void calcularResultado(){
        if(!PhotonNetwork.IsMasterClient){
            return;
        }

        if(player1Score==player2Score){
            this.photonView.RPC("RPC_winner", RpcTarget.All, "empate");
        }else if(player1Score>player2Score){
            this.photonView.RPC("RPC_winner", RpcTarget.All, "player1");
        }else{
            this.photonView.RPC("RPC_winner", RpcTarget.All, "player2");
        }
    }
    
    /// <summary>
    /// Fields must be read back in the order they were written: player 1's score, then player 2's.
    /// The receiving side also refreshes both labels, because it never runs PlayerScores.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        
        if (stream.IsWriting) { 
            stream.SendNext(player1Score);  
            stream.SendNext(player2Score);  
        }
        else { 
             player1Score  = (int)stream.ReceiveNext();  
             player2Score  = (int)stream.ReceiveNext(); 
            player1ScoreText.text = player1Score.ToString();
            player2ScoreText.text = player2Score.ToString(); 
                
        }
    }

    /// <summary>
    /// The master spawned team 1, so "player1" shows a win on the master and a loss on the other
    /// client, and "player2" does the reverse. A string other than the three handled here only
    /// plays the whistle and stops the ambient sound.
    /// </summary>
    [PunRPC]
    public void RPC_winner(string winner){
        lastPitido.Play();
        ambienteAudio.Stop();
        if(winner=="player1"){
            if(PhotonNetwork.IsMasterClient){
                StartCoroutine(DisplayFinalImage("Ganador Player1"));
            }else{
               StartCoroutine(DisplayFinalImage("Perdedor Player2")); 
            }
            
        }

        if(winner=="player2"){
            if(PhotonNetwork.IsMasterClient){
                StartCoroutine(DisplayFinalImage("Perdedor Player1"));
            }else{
               StartCoroutine(DisplayFinalImage("Ganador Player2")); 
            }
            
        }
        if(winner=="empate"){
            if(PhotonNetwork.IsMasterClient){
                StartCoroutine(DisplayFinalImage("Empate"));
            }else{
               StartCoroutine(DisplayFinalImage("Empate")); 
            }
            
        }
    }

    IEnumerator DisplayFinalImage(string message)
    {
        // The end screen shows half a second after the whistle, using the label text at that
        // moment, so it shows any score that arrived through serialization in the meantime.
        yield return new WaitForSeconds(.5f);
        
        golesRojo.text = player1ScoreText.text;
        golesRojo.gameObject.SetActive(true);
        golesAzul.text = player2ScoreText.text;
        golesAzul.gameObject.SetActive(true);
        if(message=="Ganador Player1"){
            rojoGanaImage.gameObject.SetActive(true);
        }
        if(message=="Ganador Player2"){
            azulGanaImage.gameObject.SetActive(true);
        }
        if(message=="Perdedor Player1"){
            rojoPierdeImage.gameObject.SetActive(true);
        }
        if(message=="Perdedor Player2"){
            azulPierdeImage.gameObject.SetActive(true);
        }
        if(message=="Empate"){
            empateImage.gameObject.SetActive(true);
        }
        // The message text is stored, but its object is hidden; the images carry the result.
        mensajeFinal.gameObject.SetActive(false);
        mensajeFinal.text = message;
        
        // Wait for the specified amount of time before doing bye-byes
        yield return new WaitForSeconds(15);
        // Only the non-master leaves here. Once it leaves, the master's OnPlayerLeftRoom fires and
        // sends the master to the menu as well.
        if(!PhotonNetwork.IsMasterClient){
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LoadLevel("MainMenu");
        }
        
    }

    /// <summary>
    /// Any departure of the other player ends the match for this client too. There is no path for
    /// playing on alone.
    /// </summary>
    public override void OnPlayerLeftRoom(Player other)
    {
        Debug.Log("OnPlayerLeftRoom() " + other.NickName); // seen when other disconnects

        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LoadLevel("MainMenu");
    }

}
