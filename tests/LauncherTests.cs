/*
 * Drives both players through the online launcher: connecting, naming, joining one room,
 * leadership, the goal and time sliders, the arena chosen by the turnos toggle and quick matching.
 * Room settings are read back through PhotonNetwork inside a world, since the static network calls
 * answer for whichever world is running.
 */
using System.IO;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LauncherTests
{
    /// <summary>
    /// Hacer makes w the current world for the read, so CurrentRoom is that player's room.
    /// </summary>
    static object Propiedad(World w, string clave)
    {
        object v = null;
        w.Hacer(() => v = PhotonNetwork.CurrentRoom.CustomProperties[clave]);
        return v;
    }

    [Fact]
    public void Launcher_connects_afresh_makes_a_leader_and_takes_both_to_the_turn_based_arena()
    {
        StringWriter log = new StringWriter();
        // Only player 1 presses the launcher button before "show", so its screen is checked while
        // it is still connecting.
        Anfitrion a = Juego.Nuevo(log).Hacer("1 click startButton", "2 click startButton", "1 click onlineImageButton", "2 click onlineImageButton",
            "1 click launcherButton", "1 show");
        World w1 = a.J1, w2 = a.J2;
        Assert.Equal("Connecting...", w1.Texto("connectionStatus"));
        Assert.False(w1.Visible("roomJoinUI"));
        a.Hacer("2 click launcherButton", "wait 0.1");
        // The test expects player 1 to have logged a disconnection error before it connects
        // afresh.
        Assert.Contains("[1] Error: Disconnected. Please check your Internet connection.", log.ToString());
        Assert.Equal("Connected to Photon!", w1.Texto("connectionStatus"));
        Assert.Equal(Color.green, w1.Comp<Text>("connectionStatus").color);
        Assert.True(w1.Visible("launcherUI") && w1.Visible("roomJoinUI"));
        Assert.False(w1.Visible("buttonLoadArena"));
        Assert.Matches("^Player[0-9]{4}$", w1.Comp<InputField>("playerNameField").text);
        Assert.Equal("DefaultRoom", w1.Comp<InputField>("roomNameField").text);

        a.Hacer("1 type playerNameField Ana", "1 click buttonJoinRoom", "wait 0.1");
        Assert.Equal("You are Lobby Leader", w1.Texto("playerStatus"));
        Assert.True(w1.Visible("buttonLoadArena"));
        Assert.False(w1.Visible("buttonJoinRoom"));

        a.Hacer("2 type playerNameField Luis", "2 click buttonJoinRoom", "wait 0.1");
        Assert.Equal("Joined. Get ready!", w2.Texto("playerStatus"));
        Assert.Equal("Luis entered", w1.Texto("playerStatus"));
        w1.Hacer(() => Assert.Equal(2, PhotonNetwork.CurrentRoom.MaxPlayers));

        a.Hacer("1 slide maxGoalsSlider 2", "1 slide maxTimeSlider 1", "1 click buttonLoadArena", "wait 0.1");
        Assert.Equal("Estadio1Turnos", w1.Escena);
        Assert.Equal("Estadio1Turnos", w2.Escena);
        // Read through player 2, so the leader's slider values of 2 and 1 must have reached the
        // other player's room.
        Assert.Equal(2, Propiedad(w2, "maxGoals"));
        Assert.Equal(1, Propiedad(w2, "maxTime"));
    }

    [Fact]
    public void Load_arena_needs_two_players_truncates_the_sliders_and_takes_the_real_time_arena_with_turnos_off()
    {
        // Player 1 joins alone and slides goals to 4.8; the stored limit is 4, so the value is
        // truncated rather than rounded up to 5.
        Anfitrion a = Juego.EnLauncher().Hacer("1 click buttonJoinRoom", "wait 0.1", "1 slide maxGoalsSlider 4.8", "1 click buttonLoadArena", "1 show");
        Assert.Equal("2 players required", a.J1.Texto("playerStatus"));
        Assert.Equal("Launcher", a.J1.Escena);
        // The properties are written even though the load is refused; maxTime keeps the launcher's
        // starting 5.
        Assert.Equal(4, Propiedad(a.J1, "maxGoals"));
        Assert.Equal(5, Propiedad(a.J1, "maxTime"));

        // Once player 2 joins, switching turnos off sends both players to the real-time arena.
        a.Hacer("2 click buttonJoinRoom", "wait 0.1", "1 click turnos", "1 click buttonLoadArena", "wait 0.1");
        Assert.Equal("Estadio1Real", a.J1.Escena);
        Assert.Equal("Estadio1Real", a.J2.Escena);
    }

    [Fact]
    public void Slider_labels_show_their_value_on_entering_and_after_each_slide()
    {
        Anfitrion a = Juego.EnLauncher();
        Assert.Equal("Goals = 3", a.J1.Texto("maxGoalsSliderText"));
        Assert.Equal("Minutes = 5", a.J1.Texto("maxTimeSliderText"));
        a.Hacer("1 slide maxTimeSlider 2", "1 slide maxGoalsSlider 7");
        Assert.Equal("Minutes = 2", a.J1.Texto("maxTimeSliderText"));
        Assert.Equal("Goals = 7", a.J1.Texto("maxGoalsSliderText"));
    }

    [Fact]
    public void Quick_match_creates_a_two_player_room_when_none_is_open_and_both_load_the_real_time_arena()
    {
        StringWriter log = new StringWriter();
        Anfitrion a = Juego.EnMenu().Hacer("1 click onlineImageButton", "2 click onlineImageButton", "wait 0.1");
        // Output is captured only from here, so the log holds just the quick-match lines.
        World.Salida = log;
        a.Hacer("1 click quickMatchButton", "wait 0.1");
        Assert.Contains("[1] Tried to join a room and failed", log.ToString());
        Assert.Equal("Estadio1Real", a.J1.Escena);
        a.J1.Hacer(() => Assert.Equal(2, PhotonNetwork.CurrentRoom.MaxPlayers));
        // Player 1 created the room and entered the arena alone; player 2 stays in the Lobby until
        // it quick-matches too.
        Assert.Equal("Lobby", a.J2.Escena);

        a.Hacer("2 click quickMatchButton", "wait 0.1");
        Assert.Equal("Estadio1Real", a.J2.Escena);
        foreach (World w in new[] { a.J1, a.J2 })
        {
            Assert.True(w.Visible("ChapaJ1N4") && w.Visible("ChapaJ2N6"));
            // Exactly one object tagged Ball must exist in each world.
            w.Hacer(() => Assert.Single(GameObject.FindGameObjectsWithTag("Ball")));
        }

        // The room carries the launcher's starting limits, 3 goals and 5 minutes: one goal does not end it.
        a.Hacer("wait 2", "1 touch Ball_Real PorteriaJ2", "wait 2");
        foreach (World w in new[] { a.J1, a.J2 })
        {
            Assert.Equal("1", w.Texto("player1ScoreText"));
            Assert.False(w.Visible("rojoGanaImage") || w.Visible("azulPierdeImage"));
        }
        // About four seconds have passed in the arena by then (the two waits of 2 s), shown as
        // minutes:seconds.
        Assert.Equal("0:04", a.J1.Texto("timerText"));
    }
}
