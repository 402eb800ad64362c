/*
 * Hands the turn back and forth between the two clients, with the master holding it first. The
 * client that holds the turn calls cambioDeTurno, which drops the turn locally, turns its label
 * red, stops and disables its own team's caps, then tells the other client by RPC to take the turn
 * and enable its team. The master plays chapaEquipo1 and the other client plays chapaEquipo2.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class TurnManagerScript_Real : MonoBehaviourPunCallbacks
{
    [SerializeField]
    public GameManagerScript_Real gameManager;
    [SerializeField]
    public Text turnoText;

    private bool comienzo = false;
    private ExitGames.Client.Photon.Hashtable CustomeValue;
    /// <summary>
    /// True while this client may move. turnoText shows the raw value as True or False.
    /// </summary>
    private bool turno = true;


    // Start is called before the first frame update
    void Start()
    {
        // If Start runs before the second player joins, this block is skipped and turno keeps its
        // default of true on both clients.
        if (PhotonNetwork.CurrentRoom.PlayerCount == 2)
        {
            if (PhotonNetwork.IsMasterClient)
            {
                turno = true;
                turnoText.text = turno.ToString();

            }
            else
            {
                turno = false;
                turnoText.text = turno.ToString();

            }
        }
    }


    /// <summary>
    /// Does nothing unless this client holds the turn, so repeated calls within one turn send only
    /// one RPC.
    /// </summary>
    public void cambioDeTurno(string tagChapaGolpea)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            if (turno)
            {
                turno = false;
                turnoText.text = turno.ToString();
                turnoText.color = Color.red;
                desactivarTargetIndicatorTodasChapasEquipo("chapaEquipo1");
                photonView.RPC("TURNRPC_cambioDeTurno", RpcTarget.Others, true, "chapaEquipo2");
            }
        }
        else
        {
            if (turno)
            {
                turno = false;
                turnoText.text = turno.ToString();
                turnoText.color = Color.red;
                desactivarTargetIndicatorTodasChapasEquipo("chapaEquipo2");
                photonView.RPC("TURNRPC_cambioDeTurno", RpcTarget.Others, true, "chapaEquipo1");
            }
        }
    }


    /// <summary>
    /// Runs only on the other client. It takes the turn value sent, which cambioDeTurno always
    /// sends as true, turns the label green and enables the indicators of the given team.
    /// </summary>
    [PunRPC]
    private void TURNRPC_cambioDeTurno(bool turnoBool, string chapaTagActivar)
    {
            turno = turnoBool;
            turnoText.text = turno.ToString();
            turnoText.color = Color.green;
            activarTargetIndicatorTodasChapasEquipo(chapaTagActivar);
        
    }


    private void activarTargetIndicatorTodasChapasEquipo(string tagChapasActivar)
    {
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag(tagChapasActivar);
        if (chapasEquipo != null)
        {
            foreach (GameObject chapa in chapasEquipo)
            {
                chapa.GetComponent<TargetIndicator>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Agents are stopped while the indicators are still enabled, because desactivarAgentes only
    /// touches caps whose indicator is enabled. Swapping the two steps would leave those agents
    /// running.
    /// </summary>
    private void desactivarTargetIndicatorTodasChapasEquipo(string tagChapasDesactivar)
    {
        desactivarAgentes(tagChapasDesactivar);
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag(tagChapasDesactivar);
        if (chapasEquipo != null)
        {
            foreach (GameObject chapa in chapasEquipo)
            {
                chapa.GetComponent<TargetIndicator>().enabled = false;
            }
        }
    }

    /// <summary>
    /// For the given tag only, it resets the color of caps with an enabled TargetIndicator and
    /// stops and disables their NavMeshAgent.
    /// </summary>
    public void desactivarAgentes(string chapaTag)
    {
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag(chapaTag);
        foreach (GameObject chapa in chapasEquipo)
        {
            if (chapa.GetComponent<TargetIndicator>() != null)
            {
                if (chapa.GetComponent<TargetIndicator>().enabled == true)
                {
                    chapa.GetComponent<TargetIndicator>().SetColorOriginal();
                    if (chapa.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled == true)
                    {
                        chapa.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                        chapa.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    }
                }
            }

        }
    }
}
