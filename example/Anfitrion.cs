// The host's part that Unity plays: two players' games side by side, each started at "Intro",
// and typed commands turned into their input (see README.md, "Start", for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Anfitrion
{
    /// <summary>
    /// The two players' worlds, named "1" and "2"; the first token of a command picks one of them.
    /// </summary>
    public readonly World J1, J2;

    public Anfitrion()
    {
        // This is set first so that float.Parse in wait, slide, left and right reads a dot as the
        // decimal point, as in "wait 0.5", whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        World.Reiniciar();
        // Cargar("Intro") needs the scene builders that Escenas.Registrar puts into World.Escenas,
        // so this line must come before the worlds are loaded.
        Escenas.Registrar();
        J1 = new World("1");
        J2 = new World("2");
        J1.Cargar("Intro");
        J2.Cargar("Intro");
    }

    public static void Main()
    {
        Anfitrion a = new Anfitrion();
        string linea;
        // Commands are read until standard input ends, when ReadLine gives null; then every world
        // is dumped once with Volcar.
        while ((linea = Console.ReadLine()) != null)
        {
            // A FormatException, such as a bad number after wait or slide, is printed and the next
            // line is read; other exceptions are not caught here.
            try { a.Ejecutar(linea); }
            catch (FormatException e) { World.Salida.WriteLine("bad command: " + e.Message); }
        }
        foreach (World w in World.Todos) w.Volcar();
    }

    /// <summary>Runs one command; every command but wait runs one frame after it (show prints what that frame leaves on screen).</summary>
    public void Ejecutar(string linea)
    {
        // The line is split into at most four parts, so the last part keeps its spaces: "1 type
        // roomNameField my room" gives p[3] = "my room".
        string[] p = linea.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines that start with # are skipped with no echo and no frame.
        if (p.Length == 0 || p[0].StartsWith("#")) return;
        World.Salida.WriteLine("> " + linea.Trim());
        if (p[0] == "wait")
        {
            Esperar(float.Parse(p[1]));
            return;
        }
        // A first token other than wait, 1 or 2, or a player token with no verb, is reported as
        // unknown, and a frame still runs after it.
        World w = p[0] == "1" ? J1 : p[0] == "2" ? J2 : null;
        if (w == null || p.Length < 2) World.Salida.WriteLine("unknown command");
        else if (w.Cerrado) World.Salida.WriteLine("[" + w.Nombre + "] the game has quit");
        else if (p[1] == "show")
        {
            // The frame runs before the print, and the return skips the Tick at the end of the
            // method.
            World.Tick();
            w.Hacer(() => Mostrar(w, p.Length > 2 ? p[2] : null));
            return;
        }
        else w.Hacer(() => Orden(w, p));
        World.Tick();
    }

    public void Esperar(float segundos)
    {
        // Seconds are rounded to whole frames: with a step of 0.02 s, "wait 1" gives 50 ticks and
        // "wait 0.005" gives none.
        for (int i = (int)Math.Round(segundos / World.Paso); i > 0; i--) World.Tick();
    }

    static void Orden(World w, string[] p)
    {
        string nombre = p.Length > 2 ? p[2] : null;
        switch (p[1])
        {
            case "click":
                GameObject o = Visible(w, nombre);
                // A Toggle is flipped rather than clicked; otherwise the Button's onClick runs its
                // listeners in the order they were added, so a menu's click sound comes before its
                // action.
                if (o?.GetComponent<Toggle>() is Toggle t) t.isOn = !t.isOn;
                else o?.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "type":
                InputField f = Visible(w, nombre)?.GetComponent<InputField>();
                if (f != null) f.text = p.Length > 3 ? p[3] : "";
                break;
            case "slide":
                Slider s = Visible(w, nombre)?.GetComponent<Slider>();
                if (s != null) s.value = float.Parse(p[3]);
                break;
            case "hover":
                // hover goes through w.Buscar rather than Visible, so it never logs a "not on
                // screen" message.
                w.Señalar(w.Buscar(nombre));
                break;
            case "left":
            case "right":
                // The two numbers are the screen x and y; left presses button 0 and right presses
                // button 1.
                w.Raton = new Vector3(float.Parse(p[2]), float.Parse(p[3]));
                w.Pulsar(p[1] == "left" ? 0 : 1);
                break;
            case "key":
                w.Pulsar(Enum.Parse<KeyCode>(nombre));
                break;
            case "touch":
                GameObject a = Visible(w, nombre), b = Visible(w, p[3]);
                // Both objects must be on screen; each one that is missing is logged, and nothing
                // is touched.
                if (a != null && b != null) w.Tocar(a, b);
                break;
            default:
                Debug.Log("unknown command " + p[1]);
                break;
        }
    }

    // An object on the player's screen; one that is hidden or absent is reported.
    static GameObject Visible(World w, string nombre)
    {
        GameObject o = w.Activos<Transform>().Select(t => t.gameObject).FirstOrDefault(x => x.name == nombre);
        if (o == null) Debug.Log(nombre + " is not on screen");
        return o;
    }

    static void Mostrar(World w, string nombre)
    {
        w.Volcar();
        if (nombre != null)
        {
            GameObject o = w.Buscar(nombre);
            Debug.Log(o == null ? "no " + nombre : nombre + ": " + string.Join(", ", Detalle(o)));
            return;
        }
        Debug.Log("scene " + w.Escena);
        // The loop runs over a copy of the list. Each object shows only its first match in this
        // order: text, button, toggle, slider, field, image, playing audio. A labelled button
        // therefore shows as a button, with a separate text line for its label child. Objects with
        // none of these are left out.
        foreach (GameObject o in w.Activos<Transform>().Select(t => t.gameObject).ToList())
        {
            string d = o.GetComponent<Text>() is Text t ? "\"" + t.text + "\" " + t.color
                : o.GetComponent<Button>() != null ? "button"
                : o.GetComponent<Toggle>() is Toggle g ? "toggle " + (g.isOn ? "on" : "off")
                : o.GetComponent<Slider>() is Slider s ? "slider " + s.value
                : o.GetComponent<InputField>() is InputField f ? "field \"" + f.text + "\""
                : o.GetComponent<Image>() != null ? "image"
                : o.GetComponent<AudioSource>() is AudioSource a && a.isPlaying ? "audio playing" : null;
            if (d != null) Debug.Log("  " + o.name + ": " + d);
        }
    }

    static IEnumerable<string> Detalle(GameObject o)
    {
        yield return o.activeInHierarchy ? "active" : "hidden";
        yield return "position " + o.transform.position;
        if (o.GetComponent<Text>() is Text t) yield return "text \"" + t.text + "\" " + t.color;
        // The colour comes from the first Renderer on the object or on its active children, such
        // as the "Color" child of a piece.
        if (o.transform.GetComponentInChildren<Renderer>() is Renderer r) yield return "colour " + r.material.color;
        if (o.GetComponent<Rigidbody>() is Rigidbody rb) yield return "velocity " + rb.velocity;
        if (o.GetComponent<NavMeshAgent>() is NavMeshAgent n)
            yield return "agent " + (n.enabled ? "on" : "off") + (n.isStopped ? " stopped" : "") + " destination " + n.destination;
        if (o.GetComponent<TargetIndicator>() is TargetIndicator i) yield return "indicator " + (i.enabled ? "on" : "off") + (i.getResaltado() ? " selected" : "");
        if (o.GetComponent<AudioSource>() is AudioSource a) yield return a.isPlaying ? "playing" : "silent";
    }
}
