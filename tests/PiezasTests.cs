/*
 * Tests the players' pieces in the arena and a Target built alone. Left clicks select one own
 * piece at a time, lighting its indicator yellow and enabling its NavMeshAgent; a right click or a
 * passed turn releases it, and the other team's pieces only light under the pointer. Further
 * clicks give the selected piece its destination, and touches give the ball a velocity set by
 * which piece or barrier it hit. The last test builds one piece in a fresh world and steps
 * World.Tick by hand to time selection and the agent's start.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class PiezasTests
{
    /// <summary>
    /// A piece's colour is on the Renderer of its first child, not on the piece itself.
    /// </summary>
    static Color ColorDe(World w, string pieza) => w.Buscar(pieza).transform.GetChild(0).GetComponent<Renderer>().material.color;
    /// <summary>
    /// Compares each axis to three decimal places, since velocities come from normalised float
    /// directions.
    /// </summary>
    static void Cerca(Vector3 esperado, Vector3 v)
    {
        Assert.Equal(esperado.x, v.x, 3);
        Assert.Equal(esperado.y, v.y, 3);
        Assert.Equal(esperado.z, v.z, 3);
    }

    static bool Agente(World w, string pieza) => w.Comp<NavMeshAgent>(pieza).enabled;

    [Fact]
    public void Selecting_takes_one_own_piece_with_its_indicator_on_and_the_right_click_releases_them()
    {
        Anfitrion a = Juego.Partida(true);
        World w = a.J1;
        // Commands give pointer positions on the pitch; the test expects 3.1 -21.6 to fall on
        // ChapaJ1N4.
        a.Hacer("1 left 3.1 -21.6");
        Assert.Equal(Color.yellow, ColorDe(w, "ChapaJ1N4"));
        Assert.True(Agente(w, "ChapaJ1N4"));

        // Selecting ChapaJ1N1 releases ChapaJ1N4, so only one piece is selected at a time.
        a.Hacer("1 left -34.9 -66.5");
        Assert.Equal(Color.red, ColorDe(w, "ChapaJ1N4"));
        Assert.False(Agente(w, "ChapaJ1N4"));
        Assert.True(Agente(w, "ChapaJ1N1") && w.Comp<TargetIndicator>("ChapaJ1N1").getResaltado());

        // The other team's piece: the pointer lights it, the click selects nothing.
        a.Hacer("1 left 3.1 18.4");
        Assert.Equal(Color.yellow, ColorDe(w, "ChapaJ2N6"));
        Assert.False(Agente(w, "ChapaJ2N6"));
        Assert.True(Agente(w, "ChapaJ1N1"));
        // Moving off the other team's piece returns it to blue.
        a.Hacer("1 left 20 0");
        Assert.Equal(Color.blue, ColorDe(w, "ChapaJ2N6"));

        a.Hacer("1 right 20 0");
        Assert.Equal(Color.red, ColorDe(w, "ChapaJ1N1"));
        Assert.False(Agente(w, "ChapaJ1N1"));

        // With the turn passed, its own pieces' indicators are off and none can be selected.
        a.Hacer("1 left 3.1 -21.6", "1 touch ChapaJ1N4 Ball", "1 left -34.9 -66.5");
        Assert.False(Agente(w, "ChapaJ1N1"));
        Assert.False(w.Comp<TargetIndicator>("ChapaJ1N1").getResaltado());
    }

    [Fact]
    public void Team_label_reads_red_for_player_1_and_blue_for_player_2()
    {
        Anfitrion a = Juego.Partida(true);
        Assert.Equal("Red", a.J1.Texto("equipoText"));
        Assert.Equal(Color.red, a.J1.Comp<Text>("equipoText").color);
        Assert.Equal("Blue", a.J2.Texto("equipoText"));
        Assert.Equal(Color.blue, a.J2.Comp<Text>("equipoText").color);
    }

    [Theory]
    [InlineData(true, "Ball")]
    [InlineData(false, "Ball_Real")]
    public void Selected_piece_goes_where_the_pitch_is_clicked_and_hits_push_the_ball(bool turnos, string balon)
    {
        Anfitrion a = Juego.Partida(turnos);
        World w = a.J1;
        a.Hacer("1 left 3.1 -21.6", "1 left 10 -40");
        // The clicked point 10 -40 becomes x and z of the destination with y at 0; the other
        // team's agent keeps its zero destination.
        Assert.Equal(new Vector3(10, 0, -40), w.Comp<NavMeshAgent>("ChapaJ1N4").destination);
        Assert.Equal(Color.yellow, ColorDe(w, "ChapaJ1N4"));
        Assert.Equal(Vector3.zero, w.Comp<NavMeshAgent>("ChapaJ2N6").destination);

        Rigidbody cuerpo = w.Comp<Rigidbody>(balon);
        AudioSource patada = w.Comp<AudioSource>("KickAudioSource");
        // The ball's expected velocity is the unit direction from the piece to the ball times 2;
        // with the ball at the origin and the piece at (0,0,-3) it is (0,0,2).
        Vector3 esperada = (w.Buscar(balon).transform.position - w.Buscar("ChapaJ1N4").transform.position).normalized * 2f;
        a.Hacer("1 touch ChapaJ1N4 " + balon);
        Cerca(esperada, cuerpo.velocity);

        // Each barrier pushes the ball inward along its own axis at speed 0.2; velocity is zeroed
        // and the kick sound stopped first so every hit is checked on its own.
        foreach ((string pared, Vector3 empuje) in new[] { ("BarreraIzq", Vector3.right), ("BarreraDrcha", -Vector3.right),
            ("BarreraPorteria01", Vector3.forward), ("BarreraPorteria02", Vector3.forward),
            ("BarreraPorteria11", -Vector3.forward), ("BarreraPorteria12", -Vector3.forward) })
        {
            cuerpo.velocity = Vector3.zero;
            patada.Stop();
            a.Hacer("1 touch " + balon + " " + pared);
            Cerca(empuje * 0.2f, cuerpo.velocity);
            Assert.True(patada.isPlaying);
        }
    }

    [Fact]
    public void Target_lights_on_the_pointer_selects_on_a_click_with_its_agent_a_second_later_and_a_right_click_undoes_it()
    {
        // A fresh world of its own, with the shared statics reset and output discarded.
        World.Salida = TextWriter.Null;
        World.Reiniciar();
        World w = new World("t");
        GameObject pieza = null;
        // Construir runs Awake and OnEnable only after the builder has set the collider radius,
        // the disabled agent and the red colour.
        w.Hacer(() => pieza = w.Construir(() =>
        {
            GameObject g = new GameObject("Pieza");
            g.AddComponent<SphereCollider>().radius = 3;
            g.AddComponent<NavMeshAgent>().enabled = false;
            GameObject hijo = new GameObject("Color");
            hijo.transform.parent = g.transform;
            hijo.AddComponent<Renderer>().material.color = Color.red;
            g.AddComponent<Target>();
            return g;
        }));
        Target target = pieza.GetComponent<Target>();
        Renderer color = pieza.transform.GetChild(0).GetComponent<Renderer>();
        w.Raton = new Vector3(40, 40);
        // The pointer starts off the piece, so the second tick is an entry that lights it yellow;
        // the test expects (1,1) to fall on the sphere of radius 3 and (40,40) off it.
        World.Tick();
        w.Raton = new Vector3(1, 1);
        World.Tick();
        Assert.Equal(Color.yellow, color.material.color);

        // A left press is sent as OnMouseDown on the next tick; selection is immediate but the
        // agent stays off.
        w.Pulsar(0);
        World.Tick();
        Assert.True(target.selected);
        Assert.False(pieza.GetComponent<NavMeshAgent>().enabled);
        // 50 ticks at 0.02 s make 1 second, after which the agent must be enabled.
        for (int i = 0; i < 50; i++) World.Tick();
        Assert.True(pieza.GetComponent<NavMeshAgent>().enabled);

        // Leaving the piece while it is selected keeps it yellow.
        w.Raton = new Vector3(40, 40);
        World.Tick();
        Assert.Equal(Color.yellow, color.material.color);

        // A right press releases it: red again, agent off, no longer selected.
        w.Pulsar(1);
        World.Tick();
        Assert.Equal(Color.red, color.material.color);
        Assert.False(pieza.GetComponent<NavMeshAgent>().enabled);
        Assert.False(target.selected);
    }
}
