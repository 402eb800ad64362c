using UnityEngine;

public class BorderController : MonoBehaviour
{
    public GameManagerScript gameManager;
    /// <summary>
    /// Team passed to PlayerScores when the ball hits this border. Each goal object needs its own
    /// value.
    /// </summary>
    public int playerThatScores = 1;
    
// Método que gestiona cuando el balón entra en una de las porterías, aumentando el marcador del equipo correspondiente
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Ball")
        {
            Debug.Log("Colision con porteria, se llama a aumentar el marcador correspondiente y a recolocar las chapas");
            gameManager.PlayerScores(playerThatScores);
        }
    }
}
