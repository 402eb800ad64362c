/*
 * Switches the main menu between the main, options and how-to-play views by showing and hiding
 * fixed sets of buttons. The music toggle is kept in step with the shared MusicClass player found
 * by its "Music" tag. Start hides the options and how-to-play elements before any button is
 * pressed and starts the music.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



/// <summary>
/// Clase que maneja el menu principal: opciones, musica y como jugar.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public GameObject musicImageButton;
    public GameObject musicToggle;
    public GameObject optionsImageButton;
    public GameObject onlineImageButton;
    public GameObject exitImageButton;
    public GameObject mainMenuImageButton;

    public AudioSource selectedButtonSound;

    public GameObject howToPlayButton;
    public GameObject howToPlayText;

    public AudioSource clickSound;

    private MusicClass musicaClass;
    void Start()
    {
        musicImageButton.SetActive(false);
        musicToggle.SetActive(false);
        howToPlayText.SetActive(false);
        mainMenuImageButton.SetActive(false);
        // An object tagged "Music" with a MusicClass must exist. PlayFirstTime starts playback
        // only on its first successful call, so reloading this scene leaves paused music paused.
        musicaClass = GameObject.FindGameObjectWithTag("Music").GetComponent<MusicClass>();
        musicaClass.PlayFirstTime();
    }

    public void pulsarOpciones()
    {
        musicImageButton.SetActive(true);
        musicToggle.SetActive(true);
        mainMenuImageButton.SetActive(true);
        onlineImageButton.SetActive(false);
        optionsImageButton.SetActive(false);
        exitImageButton.SetActive(false);
        howToPlayButton.SetActive(false);
        howToPlayText.SetActive(false);

        // The toggle is set from the real playback state each time the options view opens.
        if (musicaClass.isPlaying())
        {
            musicToggle.GetComponent<Toggle>().isOn = true;
        }
        else {
            musicToggle.GetComponent<Toggle>().isOn = false;
        }
        
    }

    /// <summary>
    /// The how-to-play view hides every main-menu button except the back-to-main-menu button.
    /// </summary>
    public void pulsarHow()
    {
        howToPlayButton.SetActive(false);
        howToPlayText.SetActive(true);
        musicImageButton.SetActive(false);
        musicToggle.SetActive(false);
        mainMenuImageButton.SetActive(true);
        onlineImageButton.SetActive(false);
        optionsImageButton.SetActive(false);
        exitImageButton.SetActive(false);
    }

    public void pulsarMainMenu()
    {
        musicImageButton.SetActive(false);
        musicToggle.SetActive(false);
        mainMenuImageButton.SetActive(false);
        howToPlayText.SetActive(false);
        onlineImageButton.SetActive(true);
        optionsImageButton.SetActive(true);
        exitImageButton.SetActive(true);
        howToPlayButton.SetActive(true);
    }

    /// <summary>
    /// Playback is flipped, and the toggle is set to match the new state.
    /// </summary>
    public void pulsarMusica()
    {
        if (musicaClass.isPlaying())
        {
            // Ya está sonando
            musicaClass.PauseMusic();
            musicToggle.GetComponent<Toggle>().isOn = false;
        }
         else {
            //No está sonando
            musicaClass.PlayMusic();
            musicToggle.GetComponent<Toggle>().isOn = true;
        }

    }

    void Update()
    {
        
    }

    public void EscenaJuego()
    {
        // This loads the scene named "MainMenu".
        SceneManager.LoadScene("MainMenu");
    }

    public void CargarNivel(string nombreNivel)
    {
        // The name must match a scene included in the build.
        SceneManager.LoadScene(nombreNivel);
    }

    public void Salir()
    {
        // Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }

    public void HacerClick()
    {
        clickSound.Play();
    }

    public void SeleccionarBoton()
    {
        selectedButtonSound.Play();
    }
}
