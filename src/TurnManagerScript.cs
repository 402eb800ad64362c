/*
 * Passes the right to kick between the two clients. The master owns team chapaEquipo1 and starts
 * with the turn; the other client owns chapaEquipo2 and starts without it. When the turn holder
 * calls cambioDeTurno, it drops its turn, stops and disables its own team's pieces, and sends an
 * RPC. That RPC gives the other client the turn and re-enables indicators on its team. The text
 * shows the turn flag as True or False, green when held and red when not.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class TurnManagerScript : MonoBehaviourPunCallbacks
{
    private bool turno = true;
    private bool comienzo = false;
    public GameManagerScript gameManager;
    public Text turnoText;

    private ExitGames.Client.Photon.Hashtable CustomeValue;

    private void Awake()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            turnoText.text = "Kick";
        }
        else
        {
            // The master kicks first, so the other client starts without the turn.
            turno = false;
            turnoText.text = "Kick";
        }
    }


    private void Start()
    {

    }
   

    /// <summary>
    /// Does nothing unless this client holds the turn, so repeated calls within one turn send a
    /// single RPC.
    /// </summary>
    public void cambioDeTurno(string tagChapaGolpea)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            if (turno)
            {
                turno = false;
                turnoText.text = turno.ToString();
                turnoText.color = UnityEngine.Color.red;
                desactivarTargetIndicatorTodasChapasEquipo("chapaEquipo1");
                // RpcTarget.Others delivers only to the opponent, whose TURNRPC_cambioDeTurno sets
                // its turn to true and enables indicators for the tag passed here.
                photonView.RPC("TURNRPC_cambioDeTurno", RpcTarget.Others, true, "chapaEquipo2");
            }
        }
        else
        {
            if (turno)
            {
                turno = false;
                turnoText.text = turno.ToString();
                turnoText.color = UnityEngine.Color.red;
                desactivarTargetIndicatorTodasChapasEquipo("chapaEquipo2");
                photonView.RPC("TURNRPC_cambioDeTurno", RpcTarget.Others, true, "chapaEquipo1");
            }
        }
    }

    [PunRPC]
    private void TURNRPC_cambioDeTurno(bool turnoBool, string chapaTagActivar)
    {
        turno = turnoBool;
        turnoText.text = turno.ToString();
        turnoText.color = UnityEngine.Color.green;
        activarTargetIndicatorTodasChapasEquipo(chapaTagActivar);
    }

    private void activarTargetIndicatorTodasChapasEquipo(string tagChapasActivar) {
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag(tagChapasActivar);
        // FindGameObjectsWithTag returns an empty array when no active object has the tag, so the
        // loop then runs zero times.
        if (chapasEquipo != null)
        {
            foreach (GameObject chapa in chapasEquipo)
            {
                chapa.GetComponent<TargetIndicator>().enabled = true;
            }
        }
    }

    private void desactivarTargetIndicatorTodasChapasEquipo(string tagChapasDesactivar) {
        // Agents are stopped before the indicators are disabled because desactivarAgentes skips
        // pieces whose TargetIndicator is already off; in the reverse order the selected piece's
        // agent would stay enabled.
        desactivarAgentes(tagChapasDesactivar);
        GameObject[] chapasEquipo = GameObject.FindGameObjectsWithTag(tagChapasDesactivar);
        if (chapasEquipo != null)
        {
            foreach(GameObject chapa in chapasEquipo)
            {
                chapa.GetComponent<TargetIndicator>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Only pieces with an enabled TargetIndicator get their original colour back, and an active
    /// agent is halted with isStopped before it is disabled.
    /// </summary>
    public void desactivarAgentes(string chapaTag)
    {
        GameObject[] aliadas = GameObject.FindGameObjectsWithTag(chapaTag);
        foreach (GameObject aliada in aliadas)
        {
            if (aliada.GetComponent<TargetIndicator>() != null)
            {
                if (aliada.GetComponent<TargetIndicator>().enabled)
                {
                    aliada.GetComponent<TargetIndicator>().SetColorOriginal();
                    if (aliada.GetComponent<NavMeshAgent>().enabled)
                    {
                        aliada.GetComponent<NavMeshAgent>().isStopped = true;
                        aliada.GetComponent<NavMeshAgent>().enabled = false;
                    }
                }
            }
        }
    }
}
