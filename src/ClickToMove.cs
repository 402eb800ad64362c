using UnityEngine;
using UnityEngine.AI;

public class ClickToMove : MonoBehaviour
{
    public float forceApplied = 100.0f;
    NavMeshAgent agent;
    // Start es llamado la primera vez 
    void Start()
    {
        // Obtenemos la referencia al componente NavMeshAgent
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        // Raton izquierdo clickado
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Ver si el raycast ha golpeado
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                // Disabling the agent makes this disc ignore clicks.
                if(agent.enabled == true){                
                    agent.SetDestination(hit.point);
                }
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Ball"){
            // The direction runs from the disc centre to the first contact and is normalised, so
            // forceApplied alone sets the push.
            Vector3 dir = other.contacts[0].point - transform.position;
                dir = dir.normalized;

                Debug.Log("Colision con balon de la chapa");

                other.gameObject.GetComponent<Rigidbody>().AddForce(dir * forceApplied);
                

        }
    }
}
