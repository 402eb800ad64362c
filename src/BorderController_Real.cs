/*
 * Sits on a goal, and when an object tagged "Ball" hits it, reports a goal to the game manager.
 */
using UnityEngine;

/// <summary>
/// Clase que controla el comportamiento de las porterias
/// </summary>
public class BorderController_Real : MonoBehaviour
{

    public GameManagerScript_Real gameManager;

    /// <summary>
    /// Set per goal in the inspector so each goal credits the right player.
    /// </summary>
    public int playerThatScores = 1;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            Debug.Log("Colision con porteria, se llama a aumentar el marcador correspondiente y a recolocar las chapas");
            gameManager.PlayerScores(playerThatScores);
        }
    }
}
