/*
 * Handles the ball's collisions and its reset between plays. Start finds the turn manager and the
 * kick sound by scene object name, so both must exist before the first collision. Every collision
 * plays the kick sound. A named barrier adds a fixed push along one axis, and a team piece whose
 * indicator is enabled and highlighted triggers a turn change by its tag. StopBallMovement and
 * StartBallMovement hide the ball and put it back.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    private const float IMPULSE = 2.0f;

    public float ballSpeed;

    public GameObject ball = null;
    public Rigidbody ball_rigidbody = null;

    private TurnManagerScript turnManager;

    private AudioSource kick;

    // Start is called before the first frame update
    void Start()
    {
        // This rigidbody belongs to the object holding the script, which need not be the object in
        // the ball field.
        ball_rigidbody = gameObject.GetComponent<Rigidbody>();
        turnManager = GameObject.Find("TurnManager").GetComponent<TurnManagerScript>();
        kick = GameObject.Find("KickAudioSource").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void StartBallMovement()
    {
        // Only position and rotation are reset here; velocity is zeroed in StopBallMovement.
        ball.transform.localPosition = new Vector3(0.3f,4.5f,0.67f);
        ball.transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
        ball.SetActive(true);
        Debug.Log("Se pone la pelota en el centro");
    }
    public void StopBallMovement()
    {
        ball_rigidbody.velocity = Vector3.zero;
        ball.SetActive(false);
        Debug.Log("Se para la pelota");
    }

    private void OnCollisionEnter(Collision other) {       

        kick.Play();

        // Each barrier name maps to a push of 10 along one axis, using AddForce's default force
        // mode.
        if (other.gameObject.name == "BarreraIzq"){
            Debug.Log("Colision balon con pared");
            ball_rigidbody.AddForce(Vector3.right.normalized * 10.0f);
        }
        if (other.gameObject.name == "BarreraDrcha"){
            Debug.Log("Colision balon con pared");
            ball_rigidbody.AddForce(-Vector3.right.normalized * 10.0f);
        }
        if (other.gameObject.name == "BarreraPorteria01" || other.gameObject.name == "BarreraPorteria02" ){
            Debug.Log("Colision balon con pared");
            ball_rigidbody.AddForce(Vector3.forward.normalized * 10.0f);
        }
        if (other.gameObject.name == "BarreraPorteria11" || other.gameObject.name == "BarreraPorteria12"){
            Debug.Log("Colision balon con pared");
            ball_rigidbody.AddForce(-Vector3.forward.normalized * 10.0f);
        }

        if(other.gameObject.tag == "chapaEquipo1" || other.gameObject.tag == "chapaEquipo2"){
            Debug.Log("Colision balon con chapa por parte del balon");

            TargetIndicator targetIndicator = other.gameObject.GetComponent<TargetIndicator>();
            // Both checks must pass, so only a highlighted piece's tag reaches cambioDeTurno.
            if(targetIndicator.enabled == true){
                if(targetIndicator.getResaltado() == true){
                    Debug.Log("Balon choca con " + other.gameObject.name);
                    turnManager.cambioDeTurno(other.gameObject.tag);
                }

            }
        }
    }
}
