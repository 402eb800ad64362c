/*
 * Test helpers that start the two-player host with its log redirected, feed it text commands such
 * as "1 click startButton" and read UI state from one player's world by object name. The staged
 * builders chain onto each other (menu, then launcher, then shared room, then match), so each test
 * starts from a known screen. Parallel tests are turned off because World keeps static state, such
 * as the world list, the current world, the frame clock and the output writer, which any test run
 * alongside would share.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives example/'s host as a user would: commands in, screens out.</summary>
static class Juego
{
    public static Anfitrion Nuevo(TextWriter salida = null)
    {
        // With no writer given, output goes to TextWriter.Null and is discarded.
        World.Salida = salida ?? TextWriter.Null;
        return new Anfitrion();
    }

    public static Anfitrion Hacer(this Anfitrion a, params string[] lineas)
    {
        foreach (string l in lineas) a.Ejecutar(l);
        return a;
    }

    public static T Comp<T>(this World w, string nombre) => w.Buscar(nombre).GetComponent<T>();
    public static string Texto(this World w, string nombre) => w.Comp<Text>(nombre).text;
    /// <summary>
    /// Unlike Comp and Texto, which throw when the name is missing, this gives false for an object
    /// that does not exist.
    /// </summary>
    public static bool Visible(this World w, string nombre) => w.Buscar(nombre)?.activeInHierarchy == true;
    public static bool Suena(this World w, string nombre) => w.Comp<AudioSource>(nombre).isPlaying;

    public static Anfitrion EnMenu() => Nuevo().Hacer("1 click startButton", "2 click startButton");

    public static Anfitrion EnLauncher() => EnMenu().Hacer("1 click onlineImageButton", "2 click onlineImageButton",
        "1 click launcherButton", "2 click launcherButton", "wait 0.1");

    /// <summary>Both players in one launcher room, player 1 its leader.</summary>
    public static Anfitrion EnSala() => EnLauncher().Hacer("1 type playerNameField Ana", "1 click buttonJoinRoom", "wait 0.1",
        "2 type playerNameField Luis", "2 click buttonJoinRoom", "wait 0.1");

    public static Anfitrion Partida(bool turnos, int goles = 2, int minutos = 1)
    {
        // Player 1 sets the limits as leader; by default the load goes to the turn-based arena, so
        // turnos is clicked only to switch it off.
        Anfitrion a = EnSala().Hacer("1 slide maxGoalsSlider " + goles, "1 slide maxTimeSlider " + minutos);
        if (!turnos) a.Hacer("1 click turnos");
        return a.Hacer("1 click buttonLoadArena", "wait 0.5");
    }
}
