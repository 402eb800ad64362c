/*
 * Checks the menu scenes of both players: the intro start and exit buttons, the main menu's panel
 * swaps, music that keeps playing or stays paused across scenes, the lobby buttons and their
 * sounds, and UI helpers (one EventSystem per scene, the editor-only object removed, hover colours
 * on button labels, and hidden text that takes no pointer). Every test begins from a fresh host
 * built through Juego, and the two players' worlds act independently, so one quitting leaves the
 * other running.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenusTests
{
    [Fact]
    public void Intro_start_leads_to_the_main_menu_with_a_click_sound_and_exit_quits()
    {
        Anfitrion a = Juego.Nuevo();
        Assert.Equal("Intro", a.J1.Escena);
        // Taken in Intro and checked after the load to MainMenu, so the click sound's source must
        // still be that same object.
        AudioSource clic = a.J1.Comp<AudioSource>("clickSound");
        a.Hacer("1 click startButton", "2 click exitButton");
        Assert.Equal("MainMenu", a.J1.Escena);
        Assert.True(clic.isPlaying);
        // Only the player who pressed exit is closed.
        Assert.True(a.J2.Cerrado);
        Assert.False(a.J1.Cerrado);
    }

    /// <summary>
    /// Buttons of the main view, all visible there and hidden while a panel is open.
    /// </summary>
    static readonly string[] Principales = { "optionsImageButton", "onlineImageButton", "exitImageButton", "howToPlayButton" };
    /// <summary>
    /// Controls of the options and how-to-play panels, all hidden in the main view.
    /// </summary>
    static readonly string[] Paneles = { "musicImageButton", "musicToggle", "mainMenuImageButton", "howToPlayText" };

    [Fact]
    public void Main_menu_swaps_its_panels_and_its_music_plays_on_into_the_lobby()
    {
        Anfitrion a = Juego.EnMenu().Hacer("1 show");
        World w = a.J1;
        Assert.All(Principales, n => Assert.True(w.Visible(n)));
        Assert.All(Paneles, n => Assert.False(w.Visible(n)));
        Assert.True(w.Suena("Music"));

        a.Hacer("1 click optionsImageButton");
        Assert.True(w.Visible("musicImageButton") && w.Visible("musicToggle") && w.Visible("mainMenuImageButton"));
        Assert.True(w.Comp<Toggle>("musicToggle").isOn);
        Assert.All(Principales, n => Assert.False(w.Visible(n)));

        // Each press toggles playback, and the toggle's isOn must follow it both ways.
        a.Hacer("1 click musicImageButton");
        Assert.False(w.Suena("Music"));
        Assert.False(w.Comp<Toggle>("musicToggle").isOn);
        a.Hacer("1 click musicImageButton");
        Assert.True(w.Suena("Music"));
        Assert.True(w.Comp<Toggle>("musicToggle").isOn);

        a.Hacer("1 click mainMenuImageButton");
        Assert.All(Principales, n => Assert.True(w.Visible(n)));
        Assert.All(Paneles, n => Assert.False(w.Visible(n)));
        a.Hacer("1 click howToPlayButton");
        Assert.True(w.Visible("howToPlayText"));

        // Music keeps playing from MainMenu into the Lobby scene.
        a.Hacer("1 click mainMenuImageButton", "1 click onlineImageButton", "1 show");
        Assert.Equal("Lobby", w.Escena);
        Assert.True(w.Suena("Music"));
    }

    [Fact]
    public void Music_paused_in_the_options_stays_paused_after_the_lobby_and_the_toggle_follows_playback()
    {
        // Music is paused in the options, then the player goes to the Lobby and back; playback
        // must stay paused and the toggle must show it off on reopening.
        Anfitrion a = Juego.EnMenu().Hacer("1 click optionsImageButton", "1 click musicImageButton", "1 click mainMenuImageButton",
            "1 click onlineImageButton", "1 click backButton", "1 show");
        World w = a.J1;
        Assert.Equal("MainMenu", w.Escena);
        Assert.False(w.Suena("Music"));

        a.Hacer("1 click optionsImageButton");
        Assert.False(w.Comp<Toggle>("musicToggle").isOn);
        a.Hacer("1 click musicImageButton", "1 click mainMenuImageButton", "1 click optionsImageButton");
        Assert.True(w.Suena("Music"));
        Assert.True(w.Comp<Toggle>("musicToggle").isOn);
    }

    [Fact]
    public void Lobby_buttons_go_back_open_the_launcher_and_quit_with_their_sounds()
    {
        Anfitrion a = Juego.EnMenu().Hacer("1 click onlineImageButton", "2 click onlineImageButton", "1 show");
        AudioSource clic = a.J1.Comp<AudioSource>("clickSound"), seleccion = a.J1.Comp<AudioSource>("selectedButtonSound");
        // Hovering a lobby button plays the selection sound; clicking it plays the click sound.
        a.Hacer("1 hover backButton");
        Assert.True(seleccion.isPlaying);
        a.Hacer("1 click backButton");
        Assert.True(clic.isPlaying);
        Assert.Equal("MainMenu", a.J1.Escena);

        // Player 2 opens the launcher while player 1 is back in the main menu.
        a.Hacer("2 click launcherButton", "2 show");
        Assert.Equal("Launcher", a.J2.Escena);
        a.Hacer("1 click onlineImageButton", "1 click exitButton");
        Assert.True(a.J1.Cerrado);
    }

    [Fact]
    public void Ui_helpers_one_event_system_editor_object_gone_hover_colours_and_hidden_text_takes_no_pointer()
    {
        Anfitrion a = Juego.Nuevo().Hacer("1 show");
        World w = a.J1;
        Assert.Null(w.Buscar("EditorOnly"));
        // Exactly one active EventSystem is checked again after every scene change, so none must
        // be left over from an earlier scene.
        Assert.Single(w.Activos<EventSystem>());
        a.Hacer("1 click startButton", "1 show");
        Assert.Single(w.Activos<EventSystem>());

        int entradas = 0;
        // Counts pointer entries on the how-to-play text; it stays 0 while the text is hidden and
        // becomes 1 once the panel shows it.
        w.Buscar("howToPlayText").AddComponent<AlPasar>().accion = () => entradas++;
        a.Hacer("1 hover howToPlayText");
        Assert.Equal(0, entradas);
        a.Hacer("1 click howToPlayButton", "1 hover howToPlayText");
        Assert.Equal(1, entradas);

        a.Hacer("1 click mainMenuImageButton", "1 click onlineImageButton", "1 show");
        Assert.Single(w.Activos<EventSystem>());
        a.Hacer("1 click launcherButton", "wait 0.1");
        Assert.Single(w.Activos<EventSystem>());
        Text etiqueta = w.Comp<Text>("buttonJoinRoomText");
        a.Hacer("1 hover buttonJoinRoomText");
        // Hovering the label turns it black; moving to another control returns it to white.
        Assert.Equal(Color.black, etiqueta.color);
        a.Hacer("1 hover roomNameField");
        Assert.Equal(Color.white, etiqueta.color);
    }

    [Fact]
    public void Button_label_keeps_its_normal_colour_while_its_button_is_not_interactable()
    {
        Anfitrion a = Juego.EnLauncher();
        World w = a.J1;
        // Set directly, so the button looks normal but refuses input; hovering its label must then
        // leave the colour white.
        w.Comp<Button>("buttonJoinRoom").interactable = false;
        a.Hacer("1 hover buttonJoinRoomText");
        Assert.Equal(Color.white, w.Comp<Text>("buttonJoinRoomText").color);
    }
}
