/*
 * Turns a cap yellow while the mouse is over it and keeps it yellow after the pointer leaves if
 * SetColorResaltado set resaltado. SetColorOriginal clears that flag and restores the color that
 * Start stored from the first Renderer on this object or its children.
 */
using UnityEngine;
using UnityEngine.AI;

public class TargetIndicator : MonoBehaviour
{
    private Renderer renderer;
    private Color originalColorMaterial;
    private bool resaltado;
    private TargetSelector targetSelector;
    private NavMeshAgent agent;

    // Start is called before the first frame update
    void Start()
    {
          renderer = GetComponentInChildren<Renderer>();
          originalColorMaterial = renderer.material.color;
         agent = GetComponent<NavMeshAgent>();

    }

    private void OnMouseEnter()
    {
        renderer.material.color = Color.yellow;
    }

    private void OnMouseExit()
    {
        renderer.material.color = originalColorMaterial;
        if (resaltado)
        {
            renderer.material.color = Color.yellow;
        }


    }

    public void SetColorOriginal()
    {
        resaltado = false;
        renderer.material.color = originalColorMaterial;
    }

    public void SetColorResaltado()
    {
        resaltado = true;
        renderer.material.color = Color.yellow;
    }

    /// <summary>
    /// Arrival test for the agent. Once no path is still being computed and the remaining distance
    /// is within the stopping distance, the cap counts as arrived if it has no path or has stopped
    /// moving.
    /// </summary>
    private void comprobarLlegada()
    {
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    Debug.Log("chapa "+gameObject.name+" ha llegado a su destino");
                }
            }
        }
    }

    public bool getResaltado()
    {
        return this.resaltado;
    }


}
