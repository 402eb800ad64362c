/*
 * Checks the turn-based match in two linked worlds. It covers the starting lineup, sounds and
 * clock; passing the turn when a highlighted piece kicks; goals that reset the field; and both
 * ways a match ends, by goal count or by the clock, followed by the return to MainMenu. Each test
 * starts from Juego.Partida(true, ...) and sends command strings through a.Hacer. The waits
 * between commands decide what the assertions see.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TurnosTests
{
    /// <summary>
    /// This is where a goal puts the ball back; the real-time tests assert the same position.
    /// </summary>
    static readonly Vector3 CentroBalon = new Vector3(0.3f, 4.5f, 0.67f);

    [Fact]
    public void Match_starts_with_ten_pieces_a_side_one_ball_indicators_on_whistle_and_a_shared_clock()
    {
        Anfitrion a = Juego.Partida(true);
        foreach (World w in new[] { a.J1, a.J2 })
            w.Hacer(() =>
            {
                GameObject[] rojas = GameObject.FindGameObjectsWithTag("chapaEquipo1"), azules = GameObject.FindGameObjectsWithTag("chapaEquipo2");
                // Escenas.Piezas holds the piece names in order: the first ten are tagged
                // chapaEquipo1 and the rest chapaEquipo2. Each tag search must return its pieces
                // in exactly that order.
                Assert.Equal(Escenas.Piezas.Take(10), rojas.Select(o => o.name));
                Assert.Equal(Escenas.Piezas.Skip(10), azules.Select(o => o.name));
                Assert.All(rojas.Concat(azules), o => Assert.True(o.GetComponent<TargetIndicator>().enabled));
                Assert.All(rojas, o => Assert.Equal(Color.red, o.transform.GetChild(0).GetComponent<Renderer>().material.color));
                Assert.All(azules, o => Assert.Equal(Color.blue, o.transform.GetChild(0).GetComponent<Renderer>().material.color));
                Assert.Single(GameObject.FindGameObjectsWithTag("Ball"));
                // The goalkeeper starts at this height, which differs from the height a goal
                // resets it to later on.
                Assert.Equal(new Vector3(2f, 4.419748f, -120.96f), GameObject.Find("PorteroJ1").transform.position);
                Assert.Equal(new Vector3(3.1f, 2.8f, 18.4f), GameObject.Find("ChapaJ2N6").transform.position);
            });
        Assert.True(a.J1.Suena("firstPitido"));
        Assert.True(a.J1.Suena("ambienteAudio") && a.J2.Suena("ambienteAudio"));
        // Music must stay silent in both worlds while the ambience sound plays.
        Assert.False(a.J1.Suena("Music") || a.J2.Suena("Music"));
        // After 4.6 seconds both screens already read 0:05.
        a.Hacer("wait 4.6");
        Assert.Equal("0:05", a.J1.Texto("timerText"));
        Assert.Equal("0:05", a.J2.Texto("timerText"));
    }

    [Fact]
    public void Turn_passes_from_the_side_that_holds_it_when_its_highlighted_piece_hits_the_ball()
    {
        Anfitrion a = Juego.Partida(true);
        World w1 = a.J1, w2 = a.J2;
        // Both screens show Kick until the turn has been passed for the first time.
        Assert.Equal("Kick", w1.Texto("turnoText"));
        Assert.Equal("Kick", w2.Texto("turnoText"));

        // Player 2 does not hold the turn at kick-off: its highlighted piece hitting the ball passes nothing.
        a.Hacer("2 left 3.1 18.4", "2 touch ChapaJ2N6 Ball", "wait 0.1");
        Assert.Equal("Kick", w2.Texto("turnoText"));
        Assert.Equal("Kick", w1.Texto("turnoText"));

        // A touch with no left press on the piece first does not pass the turn. The press at the
        // piece's position is what arms the kick.
        a.Hacer("1 touch ChapaJ1N4 Ball");
        Assert.Equal("Kick", w1.Texto("turnoText"));

        a.Hacer("1 left 3.1 -21.6", "1 touch ChapaJ1N4 Ball", "wait 0.1");
        Assert.Equal("False", w1.Texto("turnoText"));
        Assert.Equal(Color.red, w1.Comp<Text>("turnoText").color);
        // ChapaJ1N1 was not the piece that kicked, yet its indicator goes off and ChapaJ2N1's
        // comes on, so the highlight switches for the whole side.
        Assert.False(w1.Comp<TargetIndicator>("ChapaJ1N1").enabled);
        Assert.Equal("True", w2.Texto("turnoText"));
        Assert.Equal(Color.green, w2.Comp<Text>("turnoText").color);
        Assert.True(w2.Comp<TargetIndicator>("ChapaJ2N1").enabled);

        // The side that passed it holds it no more: a second pass from it changes nothing.
        w1.Hacer(() => w1.Comp<TurnManagerScript>("TurnManager").cambioDeTurno("chapaEquipo1"));
        a.Hacer("wait 0.1");
        Assert.Equal("True", w2.Texto("turnoText"));

        a.Hacer("2 left 3.1 18.4", "2 touch ChapaJ2N6 Ball", "wait 0.1");
        Assert.Equal("False", w2.Texto("turnoText"));
        Assert.Equal("True", w1.Texto("turnoText"));
        Assert.Equal(Color.green, w1.Comp<Text>("turnoText").color);
        Assert.True(w1.Comp<TargetIndicator>("ChapaJ1N1").enabled);
        Assert.False(w2.Comp<TargetIndicator>("ChapaJ2N1").enabled);
    }

    [Fact]
    public void Goal_in_the_master_world_scores_on_both_screens_recentres_the_ball_and_puts_the_pieces_back()
    {
        Anfitrion a = Juego.Partida(true, goles: 3);
        World w1 = a.J1, w2 = a.J2;
        // A goal touched in the second world scores on neither screen; only the goal in the first
        // world below counts.
        a.Hacer("2 touch Ball PorteriaJ2", "wait 0.1");
        Assert.Equal("0", w1.Texto("player1ScoreText"));
        Assert.Equal("0", w2.Texto("player1ScoreText"));

        // Piece, goalkeeper and ball are moved, and the ball is given speed. The checks after the
        // goal then show that all three are reset and the ball's velocity is zeroed.
        w1.Buscar("ChapaJ1N4").transform.position = new Vector3(10, 2.8f, 10);
        w1.Buscar("PorteroJ1").transform.position = new Vector3(0, 4.4f, -100);
        w1.Buscar("Ball").transform.position = new Vector3(0, 4.5f, 127);
        w1.Comp<Rigidbody>("Ball").velocity = new Vector3(0, 0, 30);
        a.Hacer("1 touch Ball PorteriaJ2", "wait 0.1");
        Assert.Equal("1", w1.Texto("player1ScoreText"));
        Assert.Equal("1", w2.Texto("player1ScoreText"));
        Assert.True(w1.Suena("golAudio") || w1.Suena("gol2Audio"));
        Assert.True(w2.Suena("golAudio") || w2.Suena("gol2Audio"));
        Assert.True(w1.Visible("Ball"));
        Assert.Equal(CentroBalon, w1.Buscar("Ball").transform.position);
        Assert.Equal(Vector3.zero, w1.Comp<Rigidbody>("Ball").velocity);
        Assert.Equal(new Vector3(3.1f, 2.8f, -21.6f), w1.Buscar("ChapaJ1N4").transform.position);
        // The goalkeeper comes back at height 4, not the 4.419748 it started at, and the second
        // world shows the same position.
        Assert.Equal(new Vector3(2f, 4f, -120.96f), w1.Buscar("PorteroJ1").transform.position);
        Assert.Equal(new Vector3(2f, 4f, -120.96f), w2.Buscar("PorteroJ1").transform.position);
    }

    [Theory]
    [InlineData("PorteriaJ2", "rojoGanaImage", "azulPierdeImage", "2", "0")]
    [InlineData("PorteriaJ1", "rojoPierdeImage", "azulGanaImage", "0", "2")]
    public void Reaching_max_goals_ends_the_match_for_either_side_and_both_leave(string porteria, string imagen1, string imagen2, string rojo, string azul)
    {
        // With goles: 2, the two touches sent in one batch end the match.
        Anfitrion a = Juego.Partida(true, goles: 2);
        World w1 = a.J1, w2 = a.J2;
        a.Hacer("1 touch Ball " + porteria, "1 touch Ball " + porteria, "wait 0.2");
        // 0.2 seconds after the goals the final whistle has sounded and the ambience has stopped,
        // but the result image stays hidden. It shows only after another 0.4 seconds.
        Assert.False(w1.Visible(imagen1));
        Assert.True(w1.Suena("lastPitido"));
        Assert.False(w1.Suena("ambienteAudio") || w2.Suena("ambienteAudio"));
        a.Hacer("wait 0.4");
        Assert.True(w1.Visible(imagen1));
        Assert.True(w2.Visible(imagen2));
        // Each data row gives the final score, red first, that both screens must show.
        Assert.Equal(new[] { rojo, azul }, new[] { w1.Texto("golesRojo"), w1.Texto("golesAzul") });
        Assert.Equal(new[] { rojo, azul }, new[] { w2.Texto("golesRojo"), w2.Texto("golesAzul") });

        // The second world is still in Estadio1Turnos after 14.7 more seconds and in MainMenu 0.3
        // seconds later. This pins the exit to that window after the final screen.
        a.Hacer("wait 14.7");
        Assert.Equal("Estadio1Turnos", w2.Escena);
        a.Hacer("wait 0.3");
        Assert.Equal("MainMenu", w2.Escena);
        Assert.Equal("MainMenu", w1.Escena);
    }

    [Theory]
    [InlineData(0, 0, "empateImage", "empateImage")]
    [InlineData(1, 0, "rojoGanaImage", "azulPierdeImage")]
    [InlineData(0, 1, "rojoPierdeImage", "azulGanaImage")]
    public void Time_limit_ends_the_match_at_the_whole_minute_with_the_result(int goles1, int goles2, string imagen1, string imagen2)
    {
        Anfitrion a = Juego.Partida(true, goles: 3, minutos: 1);
        // Goals are scored before time runs out so the result follows the score. One red goal
        // gives rojoGanaImage, and none gives the draw image on both sides.
        for (int i = 0; i < goles1; i++) a.Hacer("1 touch Ball PorteriaJ2");
        for (int i = 0; i < goles2; i++) a.Hacer("1 touch Ball PorteriaJ1");
        a.Hacer("wait 59");
        Assert.Equal("0:59", a.J1.Texto("timerText"));
        // At 0:59 the final whistle has not sounded; the match ends only when the whole minute has
        // passed.
        Assert.False(a.J1.Suena("lastPitido"));
        a.Hacer("wait 1.2");
        Assert.Equal("00:00", a.J1.Texto("timerText"));
        Assert.Equal("00:00", a.J2.Texto("timerText"));
        Assert.True(a.J1.Visible(imagen1));
        Assert.True(a.J2.Visible(imagen2));
    }

    [Fact]
    public void Escape_takes_a_player_to_the_main_menu_and_the_other_follows()
    {
        // Escape from the second world moves it at once, and the first world follows after a short
        // wait, the mirror of the real-time test.
        Anfitrion a = Juego.Partida(true).Hacer("2 key Escape");
        Assert.Equal("MainMenu", a.J2.Escena);
        a.Hacer("wait 0.1");
        Assert.Equal("MainMenu", a.J1.Escena);
    }
}
