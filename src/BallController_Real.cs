/*
 * Manages the ball's life in a match. StartBallMovement puts the `ball` object at a fixed local
 * position with reset orientation and shows it, and StopBallMovement clears its velocity and hides
 * it. Every collision plays a kick sound, and the named walls push the ball back toward the field.
 * Start must run first, because the rigidbody and audio source it fetches are used by the other
 * methods.
 */
using UnityEngine;

/// <summary>
/// Clase que controla la pelota
/// </summary>
public class BallController_Real : MonoBehaviour
{
    private const float IMPULSE = 2.0f;

    public float ballSpeed;

    public GameObject ball;
    public Rigidbody ball_rigidbody;
    private AudioSource kick;

    private GameManagerScript_Real gameManagerScript;
    private TurnManagerScript_Real turnManager;

    // Start is called before the first frame update
    void Start()
    {
        // This replaces any rigidbody assigned in the inspector with the one on this script's own
        // object, while positioning and activation act on the separate `ball` field.
        ball_rigidbody = gameObject.GetComponent<Rigidbody>();
        // The scene must contain an object named exactly "KickAudioSource", or this lookup fails
        // before any collision sound can play.
        kick = GameObject.Find("KickAudioSource").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Coloca la pelota en el centro y la activa
    public void StartBallMovement()
    {
        // The position is local, so it is relative to the ball's parent.
        ball.transform.localPosition = new Vector3(0.3f, 4.5f, 0.67f);
        ball.transform.rotation = Quaternion.identity;
        ball.SetActive(true);
        Debug.Log("Se pone la pelota en el centro");
    }

    // Para la pelota
    public void StopBallMovement()
    {
        // Only linear velocity is cleared here.
        ball_rigidbody.velocity = Vector3.zero;
        ball.SetActive(false);
        Debug.Log("Se para la pelota");
    }


    private void OnCollisionEnter(Collision other)
    {
        // The sound plays for every collision, before any name check.
        kick.Play();

        if (other.gameObject.name == "BarreraIzq")
        {
            Debug.Log("Colision balon con pared");
            // Each wall pushes away from itself: the left wall pushes +x and the right wall -x,
            // goal walls 01/02 push +z and goal walls 11/12 push -z. Normalizing a unit axis
            // leaves its length at 1, so every push has a magnitude of 10.
            ball_rigidbody.AddForce(Vector3.right.normalized * 10f);
        }
        if (other.gameObject.name == "BarreraDrcha")
        {
            Debug.Log("Colision balon con pared");
            ball_rigidbody.AddForce(-Vector3.right.normalized * 10f);
        }
        if (other.gameObject.name == "BarreraPorteria01" || other.gameObject.name == "BarreraPorteria02")
        {
            Debug.Log("Colision balon con pared");
            ball_rigidbody.AddForce(Vector3.forward.normalized * 10f);
        }
        if (other.gameObject.name == "BarreraPorteria11" || other.gameObject.name == "BarreraPorteria12")
        {
            Debug.Log("Colision balon con pared");
            ball_rigidbody.AddForce(-Vector3.forward.normalized * 10f);
        }
        // A hit on a cap of either team is only logged, and only when that cap's TargetIndicator
        // is enabled and highlighted.
        if (other.gameObject.tag == "chapaEquipo1" || other.gameObject.tag == "chapaEquipo2")
        {
            Debug.Log("Colision balon con chapa por parte del balon");
            TargetIndicator targetIndicator = other.gameObject.GetComponent<TargetIndicator>();
            if (targetIndicator.enabled) {
                //debug para comprobar donde esta chocando la pelota una vez
                if (targetIndicator.getResaltado()) 
                {
                    Debug.Log("Balon choca con " + other.gameObject.name);
                }
            }
        }
        
    }
}
