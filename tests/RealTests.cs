/*
 * Drives the two linked worlds of the real-time match through scripted commands and waits, then
 * checks what each screen shows and plays after a kick, goals, the clock running out and a passed
 * turn. Each test builds a match with Juego.Partida(false, ...) and alternates a.Hacer command
 * strings with assertions on both worlds. Later checks rely on the state earlier steps left
 * behind, so the order of commands and waits matters.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RealTests
{
    [Fact]
    public void Real_time_match_one_piece_a_side_kick_sound_goals_final_screen_and_escape()
    {
        // goles: 2 sets the number of goals that ends the match, so the second goal scored below
        // brings up the final screen.
        Anfitrion a = Juego.Partida(false, goles: 2);
        World w1 = a.J1, w2 = a.J2;
        foreach (World w in new[] { w1, w2 })
        {
            // Both worlds must put the pieces at the same start positions; these are also the
            // positions a goal restores further down.
            Assert.Equal(new Vector3(3.1f, 2.8f, -21.6f), w.Buscar("ChapaJ1N4").transform.position);
            Assert.Equal(new Vector3(3.1f, 2.8f, 18.4f), w.Buscar("ChapaJ2N6").transform.position);
            Assert.True(w.Comp<TargetIndicator>("ChapaJ1N4").enabled && w.Comp<TargetIndicator>("ChapaJ2N6").enabled);
            w.Hacer(() => Assert.Single(GameObject.FindGameObjectsWithTag("Ball")));
        }
        Assert.True(w1.Suena("firstPitido"));
        Assert.Equal("True", w1.Texto("turnoText"));
        Assert.Equal("False", w2.Texto("turnoText"));
        // After two seconds the second world's clock reads 0:02, so the clock runs there too and
        // not only in the world that started it.
        a.Hacer("wait 2");
        Assert.Equal("0:02", w2.Texto("timerText"));

        // A highlighted piece hitting the ball is heard and passes no turn.
        a.Hacer("1 left 3.1 -21.6", "1 touch ChapaJ1N4 Ball_Real", "wait 0.1");
        Assert.True(w1.Suena("KickAudioSource"));
        Assert.Equal("True", w1.Texto("turnoText"));
        Assert.Equal("False", w2.Texto("turnoText"));

        // The pieces are moved far away before the goal so that the checks after it prove a goal
        // sends them back to their start positions.
        w1.Buscar("ChapaJ1N4").transform.position = new Vector3(20, 2.8f, 60);
        w1.Buscar("ChapaJ2N6").transform.position = new Vector3(-20, 2.8f, -60);
        // Touching PorteriaJ1 with the ball scores in player2ScoreText, and both worlds must show
        // the goal.
        a.Hacer("1 touch Ball_Real PorteriaJ1", "wait 0.1");
        Assert.Equal("1", w1.Texto("player2ScoreText"));
        Assert.Equal("1", w2.Texto("player2ScoreText"));
        Assert.True(w2.Suena("golAudio") || w2.Suena("gol2Audio"));
        Assert.Equal(new Vector3(0.3f, 4.5f, 0.67f), w1.Buscar("Ball_Real").transform.position);
        Assert.Equal(new Vector3(3.1f, 2.8f, -21.6f), w1.Buscar("ChapaJ1N4").transform.position);
        Assert.Equal(new Vector3(3.1f, 2.8f, 18.4f), w1.Buscar("ChapaJ2N6").transform.position);

        // This second goal reaches the limit, and the extra 1.1 seconds lets the final screen
        // appear before its images are checked.
        a.Hacer("1 touch Ball_Real PorteriaJ1", "wait 1.1");
        Assert.True(w1.Visible("rojoPierdeImage"));
        Assert.True(w2.Visible("azulGanaImage"));
        Assert.Equal("2", w1.Texto("golesAzul"));
        Assert.True(w2.Suena("lastPitido"));

        // Escape moves the first world at once; the second world follows only after a short wait.
        a.Hacer("1 key Escape");
        Assert.Equal("MainMenu", w1.Escena);
        a.Hacer("wait 0.1");
        Assert.Equal("MainMenu", w2.Escena);
    }

    [Fact]
    public void Real_time_clock_ends_the_match_at_the_limit_and_the_players_leave_after_the_final_screen()
    {
        // With minutos: 1, the clock still reads 0:59 after 59 seconds and reaches 00:00 within
        // two more. The match ends in a draw because nobody scored, and fifteen seconds later both
        // worlds are in MainMenu.
        Anfitrion a = Juego.Partida(false, goles: 3, minutos: 1).Hacer("wait 59");
        Assert.Equal("0:59", a.J1.Texto("timerText"));
        a.Hacer("wait 2");
        Assert.Equal("00:00", a.J2.Texto("timerText"));
        Assert.True(a.J1.Visible("empateImage") && a.J2.Visible("empateImage"));
        a.Hacer("wait 15");
        Assert.Equal("MainMenu", a.J2.Escena);
        Assert.Equal("MainMenu", a.J1.Escena);
    }

    [Fact]
    public void Cambio_de_turno_passes_the_turn_from_the_side_that_holds_it()
    {
        Anfitrion a = Juego.Partida(false);
        World w1 = a.J1, w2 = a.J2;
        TurnManagerScript_Real turno1 = w1.Comp<TurnManagerScript_Real>("TurnManager"), turno2 = w2.Comp<TurnManagerScript_Real>("TurnManager");

        // The second world does not hold the turn at kick-off, so a pass from chapaEquipo2 there
        // changes nothing: its text stays False and its piece stays highlighted.
        w2.Hacer(() => turno2.cambioDeTurno("chapaEquipo2"));
        a.Hacer("wait 0.1");
        Assert.Equal("False", w2.Texto("turnoText"));
        Assert.True(w2.Comp<TargetIndicator>("ChapaJ2N6").enabled);

        // A pass from the side holding the turn changes both screens at once: the text, its colour
        // and the piece highlights all swap.
        w1.Hacer(() => turno1.cambioDeTurno("chapaEquipo1"));
        a.Hacer("wait 0.1");
        Assert.Equal("False", w1.Texto("turnoText"));
        Assert.Equal(Color.red, w1.Comp<Text>("turnoText").color);
        Assert.False(w1.Comp<TargetIndicator>("ChapaJ1N4").enabled);
        Assert.Equal("True", w2.Texto("turnoText"));
        Assert.Equal(Color.green, w2.Comp<Text>("turnoText").color);
        Assert.True(w2.Comp<TargetIndicator>("ChapaJ2N6").enabled);

        // The turn now belongs to the second world, so its pass sends the turn back to the first.
        w2.Hacer(() => turno2.cambioDeTurno("chapaEquipo2"));
        a.Hacer("wait 0.1");
        Assert.Equal("True", w1.Texto("turnoText"));
        Assert.True(w1.Comp<TargetIndicator>("ChapaJ1N4").enabled);
        Assert.False(w2.Comp<TargetIndicator>("ChapaJ2N6").enabled);
    }
}
