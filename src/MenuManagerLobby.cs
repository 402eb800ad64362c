/*
 * Holds the lobby's button handlers: loading scenes by name, quitting, and playing the click and
 * selection sounds assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Clase que maneja los botones del lobby.
/// </summary>
public class MenuManagerLobby : MonoBehaviour
{
    public AudioSource selectedButtonSound;

    public AudioSource clickSound;

    void Start() {

    }

    void Update()
    {
        
    }

    public void EscenaJuego()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void CargarNivel(string nombreNivel)
    {
        // The name must match a scene included in the build.
        SceneManager.LoadScene(nombreNivel);
    }

    public void Salir()
    {
        Application.Quit();
    }

    public void SonidoClick()
    {
        clickSound.Play();
    }

    public void SeleccionarBoton()
    {
        selectedButtonSound.Play();
    }
}
