using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Clase que maneja los botones de la pantalla de introduccion.
/// </summary>
public class MenuManagerIntro : MonoBehaviour
{
    /// <summary>
    /// Intro screen buttons; scene names come from the button's configured argument.
    /// </summary>
    public AudioSource clickSound;

    void Update()
    {
        
    }

    public void EscenaJuego()
    {
        // Despite the name, this loads the main menu scene.
        SceneManager.LoadScene("MainMenu");
    }

    public void CargarNivel(string nombreNivel)
    {
        SceneManager.LoadScene(nombreNivel);
    }

    public void Salir()
    {
        Application.Quit();
    }

    public void HacerClick()
    {
        clickSound.Play();
    }
}
