/*
 * Lets the local player pick one of their own team's pieces with the mouse. A left click raycasts
 * from the camera, highlights the piece it hits and turns on that piece's NavMeshAgent. A right
 * click clears the highlight and agent on every piece of the team. The team tag is chosen in Start
 * from the master-client role, so Start must run before any click or tag lookup.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.AI;

public class TargetSelector : MonoBehaviourPunCallbacks
{
    public Camera camera;
    public float forceSize;

    private string optionEquipo;
    private Rigidbody rigidbody;

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        if (PhotonNetwork.IsMasterClient)
        {
            optionEquipo = "chapaEquipo1";
        }
        else
        {
            optionEquipo = "chapaEquipo2";
        }
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            seleccionarChapas();
        }
        if (Input.GetMouseButtonDown(1))
        {
            deseleccionarChapas();
        }
    }

    /// <summary>
    /// Clears the whole team first, so at most one piece is highlighted with an active agent after
    /// each selection made here.
    /// </summary>
    private void chapaSeleccionada(RaycastHit hitInfo)
    {
        deseleccionarChapas();
        hitInfo.rigidbody.GetComponent<TargetIndicator>().SetColorResaltado();
        hitInfo.rigidbody.GetComponent<NavMeshAgent>().enabled = true;
    }

    private void deseleccionarChapas()
    {
        // FindGameObjectsWithTag returns only active objects, so inactive pieces keep whatever
        // state they had.
        GameObject[] chapasEquipo1 = GameObject.FindGameObjectsWithTag(optionEquipo.ToString());
        foreach(GameObject chapa in chapasEquipo1)
        {
            chapa.GetComponent<TargetIndicator>().SetColorOriginal();
            chapa.GetComponent<NavMeshAgent>().enabled = false;
        }
    }

    private void seleccionarChapas()
    {
        Ray rayo;
        RaycastHit hitInfo;
        rayo = camera.ScreenPointToRay(Input.mousePosition);
        // A hit counts only if it has a Rigidbody with an enabled TargetIndicator and the local
        // team's tag; TurnManagerScript disables the indicators on a team whose turn has ended.
        if (Physics.Raycast(rayo, out hitInfo))
        {
            if (hitInfo.rigidbody != null)
            {
                if (hitInfo.rigidbody.GetComponent<TargetIndicator>() != null)
                {
                    if (hitInfo.rigidbody.GetComponent<TargetIndicator>().enabled)
                    {
                        if (hitInfo.rigidbody.gameObject.tag.Equals(optionEquipo.ToString()))
                        {
                            chapaSeleccionada(hitInfo);
                        }
                    }
                }
            }
        }
    }

    public string getTagChapasEquipo() {
        return optionEquipo.ToString();
    }
}
