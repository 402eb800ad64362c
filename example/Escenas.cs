// The scenes and prefabs that the Unity editor would hold: each object with the name, tag and fields that
// the scripts look up, and the buttons wired as the inspector would wire them.
using System;
using System.Linq;
using Photon.Chat.UtilityScripts;
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>A menu button's pointer-enter trigger, as the editor sets one: it plays the menu's selected sound.</summary>
public class AlPasar : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// This action is called on every pointer enter with no null check; Boton adds this component
    /// only when it has a hover action to store here.
    /// </summary>
    public Action accion;
    public void OnPointerEnter(PointerEventData eventData) => accion();
}

public static class Escenas
{
    /// <summary>
    /// There are twenty names: PorteroJ1 and ChapaJ1N1 to ChapaJ1N9, then the same for J2. Each
    /// name is both a prefab key and the name of a game manager field.
    /// </summary>
    public static readonly string[] Piezas = new[] { "PorteroJ1" }.Concat(Enumerable.Range(1, 9).Select(i => "ChapaJ1N" + i))
        .Concat(new[] { "PorteroJ2" }).Concat(Enumerable.Range(1, 9).Select(i => "ChapaJ2N" + i)).ToArray();

    public static void Registrar()
    {
        World.Escenas["Intro"] = Intro;
        World.Escenas["MainMenu"] = MainMenu;
        World.Escenas["Lobby"] = Lobby;
        World.Escenas["Launcher"] = Launcher;
        // One generic builder serves both stadium scenes; only the four type arguments differ.
        World.Escenas["Estadio1Turnos"] = Estadio<GameManagerScript, TurnManagerScript, TimerScript, BorderController>;
        World.Escenas["Estadio1Real"] = Estadio<GameManagerScript_Real, TurnManagerScript_Real, TimerScript_Real, BorderController_Real>;
        // Each pass of the loop captures its own n, so every prefab builds an object with its own
        // name; a name that contains "J1" makes a team-1 piece.
        foreach (string n in Piezas) World.Prefabs[n] = () => Pieza(n, n.Contains("J1"));
        World.Prefabs["Ball"] = Pelota<BallController>;
        World.Prefabs["Ball_Real"] = Pelota<BallController_Real>;
    }

    static GameObject O(string nombre, GameObject padre = null, string tag = "Untagged")
    {
        // The object joins World.Current, because the GameObject constructor registers it there;
        // Referencia clears that value to keep an object out.
        GameObject o = new GameObject(nombre) { tag = tag };
        if (padre != null) o.transform.parent = padre.transform;
        return o;
    }

    static T C<T>(string nombre, GameObject padre = null) where T : Component, new() => O(nombre, padre).AddComponent<T>();

    static Text Texto(string nombre, string texto = "", GameObject padre = null, bool visible = true)
    {
        // A hidden text (visible false) is still created, so a field can point at it before it is
        // shown.
        Text t = C<Text>(nombre, padre);
        t.text = texto;
        t.gameObject.SetActive(visible);
        return t;
    }

    static GameObject Boton(string nombre, GameObject padre, Action clic, Action sonido = null, Action alPasar = null)
    {
        Button b = C<Button>(nombre, padre);
        b.gameObject.AddComponent<Image>();
        // The sound listener is added before the action, so a click plays its sound before the
        // action, for example a scene load, starts.
        if (sonido != null) b.onClick.AddListener(sonido);
        b.onClick.AddListener(clic);
        if (alPasar != null) b.gameObject.AddComponent<AlPasar>().accion = alPasar;
        return b.gameObject;
    }

    /// <summary>
    /// This sets a public field by name through reflection. A missing or non-public name makes
    /// GetField return null, so SetValue throws. A value of the wrong type throws an
    /// ArgumentException.
    /// </summary>
    static void Poner(object o, string campo, object valor) => o.GetType().GetField(campo).SetValue(o, valor);

    // A prefab or asset that a field names, kept out of the world.
    static GameObject Referencia(string nombre)
    {
        // With World.Current null, the constructor adds the object to no world, so Find and
        // FindGameObjectsWithTag, which search the current world's list, never return it. The
        // finally block restores the world even if construction throws.
        World w = World.Current;
        World.Current = null;
        try { return new GameObject(nombre); } finally { World.Current = w; }
    }

    static void Intro()
    {
        MenuManagerIntro m = C<MenuManagerIntro>("MenuManagerIntro");
        m.clickSound = C<AudioSource>("clickSound");
        GameObject musica = O("Music", null, "Music");
        musica.AddComponent<AudioSource>();
        musica.AddComponent<MusicClass>();
        Boton("startButton", null, m.EscenaJuego, m.HacerClick);
        Boton("exitButton", null, m.Salir, m.HacerClick);
        C<OnStartDelete>("EditorOnly");
        SistemaDeEventos();
    }

    // The EventSystem that the editor adds beside a scene's first UI.
    static void SistemaDeEventos()
    {
        C<EventSystem>("EventSystem").gameObject.AddComponent<StandaloneInputModule>();
    }

    static void MainMenu()
    {
        MenuManager m = C<MenuManager>("MenuManager");
        m.clickSound = C<AudioSource>("clickSound");
        m.selectedButtonSound = C<AudioSource>("selectedButtonSound");
        // Each menu button gets the click sound, the hover sound and its action; the online button
        // loads Lobby through a lambda, because CargarNivel takes the scene name.
        m.optionsImageButton = Boton("optionsImageButton", null, m.pulsarOpciones, m.HacerClick, m.SeleccionarBoton);
        m.onlineImageButton = Boton("onlineImageButton", null, () => m.CargarNivel("Lobby"), m.HacerClick, m.SeleccionarBoton);
        m.howToPlayButton = Boton("howToPlayButton", null, m.pulsarHow, m.HacerClick, m.SeleccionarBoton);
        m.exitImageButton = Boton("exitImageButton", null, m.Salir, m.HacerClick, m.SeleccionarBoton);
        m.musicImageButton = Boton("musicImageButton", null, m.pulsarMusica, m.HacerClick, m.SeleccionarBoton);
        m.musicToggle = C<Toggle>("musicToggle").gameObject;
        m.mainMenuImageButton = Boton("mainMenuImageButton", null, m.pulsarMainMenu, m.HacerClick, m.SeleccionarBoton);
        m.howToPlayText = Texto("howToPlayText", "Select one of your pieces, click the pitch to send it, and hit the ball into the other goal.").gameObject;
        m.howToPlayText.AddComponent<IgnoreUiRaycastWhenInactive>();
        // MainMenu has both a ready EventSystem and an EventSystemSpawner, while Lobby and
        // Launcher have only the spawner.
        SistemaDeEventos();
        C<EventSystemSpawner>("EventSystemSpawner");
    }

    static void Lobby()
    {
        MenuManagerLobby m = C<MenuManagerLobby>("MenuManagerLobby");
        m.clickSound = C<AudioSource>("clickSound");
        m.selectedButtonSound = C<AudioSource>("selectedButtonSound");
        NetworkManager red = C<NetworkManager>("NetworkManager");
        // Lobby's buttons use SonidoClick for their sound; quick match calls NetworkManager.Play,
        // and the launcher button loads the Launcher scene.
        Boton("quickMatchButton", null, red.Play, m.SonidoClick, m.SeleccionarBoton);
        Boton("launcherButton", null, () => m.CargarNivel("Launcher"), m.SonidoClick, m.SeleccionarBoton);
        Boton("backButton", null, m.EscenaJuego, m.SonidoClick, m.SeleccionarBoton);
        Boton("exitButton", null, m.Salir, m.SonidoClick, m.SeleccionarBoton);
        C<EventSystemSpawner>("EventSystemSpawner");
    }

    static void Launcher()
    {
        PongLaunchManager l = C<PongLaunchManager>("PongLaunchManager");
        // launcherUI holds the two status texts and roomJoinUI, and roomJoinUI holds the fields,
        // sliders, toggle and buttons. Hiding either parent hides its children through
        // activeInHierarchy.
        GameObject ui = l.launcherUI = O("launcherUI");
        l.connectionStatus = Texto("connectionStatus", "", ui);
        GameObject union = l.roomJoinUI = O("roomJoinUI", ui);
        l.playerNameField = C<InputField>("playerNameField", union);
        l.roomNameField = C<InputField>("roomNameField", union);
        // The sliders start at 3 goals and 5 minutes.
        l.maxGoalsSlider = Deslizador("maxGoalsSlider", 3, "Goals", union);
        l.maxTimeSlider = Deslizador("maxTimeSlider", 5, "Minutes", union);
        l.turnos = C<Toggle>("turnos", union);
        l.turnos.isOn = true;
        l.buttonJoinRoom = Etiqueta(Boton("buttonJoinRoom", union, l.JoinRoom), "Join Room");
        l.buttonLoadArena = Etiqueta(Boton("buttonLoadArena", union, l.LoadArena), "Load Arena");
        l.playerStatus = Texto("playerStatus", "", ui);
        C<EventSystemSpawner>("EventSystemSpawner");
    }

    /// <summary>
    /// This builds a slider plus a sibling text named after it, such as maxGoalsSliderText. The
    /// text's SliderValueToText gets the slider and the caption, and the slider's onValueChanged
    /// calls its ShowSliderValue.
    /// </summary>
    static Slider Deslizador(string nombre, float valor, string texto, GameObject padre)
    {
        Slider s = C<Slider>(nombre, padre);
        s.value = valor;
        SliderValueToText etiqueta = Texto(nombre + "Text", "", padre).gameObject.AddComponent<SliderValueToText>();
        etiqueta.sliderUI = s;
        etiqueta.sliderText = texto;
        s.onValueChanged.AddListener(etiqueta.ShowSliderValue);
        return s;
    }

    static GameObject Etiqueta(GameObject boton, string texto)
    {
        // The label is a child named after the button with "Text" added, such as
        // buttonJoinRoomText; its TextButtonTransition follows that button.
        Texto(boton.name + "Text", texto, boton).gameObject.AddComponent<TextButtonTransition>().Selectable = boton.GetComponent<Button>();
        return boton;
    }

    // Estadio1Turnos and Estadio1Real: the same pitch with each mode's classes.
    static void Estadio<G, T, R, B>() where G : MonoBehaviour, new() where T : MonoBehaviour, new()
        where R : MonoBehaviour, new() where B : MonoBehaviour, new()
    {
        // Any G other than GameManagerScript_Real builds the turn-based variant, which uses the
        // Ball prefab rather than Ball_Real.
        bool real = typeof(G) == typeof(GameManagerScript_Real);
        PhotonView vista = C<PhotonView>("GameManager");
        // The scene views take the fixed ids 1 and 2; PhotonNetwork.Instantiate numbers its views
        // from 1001 upwards, so these ids never collide with them.
        vista.ViewID = 1;
        G gm = vista.gameObject.AddComponent<G>();
        // Each piece field, and the ball field below, gets an object held outside the world and
        // named by its prefab key.
        foreach (string p in Piezas) Poner(gm, p, Referencia(p));
        Poner(gm, "ball", Referencia(real ? "Ball_Real" : "Ball"));
        Poner(gm, "player1ScoreText", Texto("player1ScoreText", "0"));
        Poner(gm, "player2ScoreText", Texto("player2ScoreText", "0"));
        // The end-of-match texts and images start hidden.
        foreach (string n in new[] { "mensajeFinal", "golesRojo", "golesAzul" }) Poner(gm, n, Texto(n, "", null, false));
        foreach (string n in new[] { "empateImage", "rojoGanaImage", "rojoPierdeImage", "azulGanaImage", "azulPierdeImage" })
        {
            Image i = C<Image>(n);
            i.gameObject.SetActive(false);
            Poner(gm, n, i);
        }
        foreach (string n in new[] { "firstPitido", "lastPitido", "golAudio", "gol2Audio", "ambienteAudio" }) Poner(gm, n, C<AudioSource>(n));

        PhotonView turnos = C<PhotonView>("TurnManager");
        turnos.ViewID = 2;
        T tm = turnos.gameObject.AddComponent<T>();
        Poner(tm, "gameManager", gm);
        Poner(tm, "turnoText", Texto("turnoText"));
        // In turn mode the game manager gets a link to the turn manager, and the turn manager
        // starts disabled; in real mode the two are not linked and the turn manager stays enabled.
        if (!real)
        {
            Poner(gm, "turnManager", tm);
            tm.enabled = false;
        }
        R reloj = C<R>("Timer");
        Poner(reloj, "gameManager", gm);
        Poner(reloj, "timerText", Texto("timerText", "0:00"));
        C<AudioSource>("KickAudioSource");

        // The side barriers sit at x = ±50, and the goal barriers at x = ±30 on z = ±125, just
        // inside the goals at z = ±128.
        O("BarreraIzq").transform.position = new Vector3(-50, 3, 0);
        O("BarreraDrcha").transform.position = new Vector3(50, 3, 0);
        O("BarreraPorteria01").transform.position = new Vector3(-30, 3, -125);
        O("BarreraPorteria02").transform.position = new Vector3(30, 3, -125);
        O("BarreraPorteria11").transform.position = new Vector3(-30, 3, 125);
        O("BarreraPorteria12").transform.position = new Vector3(30, 3, 125);
        // PorteriaJ1, at z = -128, has playerThatScores 2, and PorteriaJ2, at z = 128, has 1, so
        // each goal counts for the opposing player.
        foreach ((string n, int jugador, float z) in new[] { ("PorteriaJ1", 2, -128f), ("PorteriaJ2", 1, 128f) })
        {
            B porteria = C<B>(n);
            porteria.transform.position = new Vector3(0, 3, z);
            Poner(porteria, "gameManager", gm);
            Poner(porteria, "playerThatScores", jugador);
        }
        // Campo is a sphere of radius 140 at the origin, so it reaches past both goals at z =
        // ±128.
        C<SphereCollider>("Campo").radius = 140;
        // The camera is tagged MainCamera and handed to the TargetSelector, which the team text
        // reads through its targetSelector field.
        Camera camara = O("MainCamera", null, "MainCamera").AddComponent<Camera>();
        TargetSelector selector = C<TargetSelector>("TargetSelector");
        selector.camera = camara;
        EquipoTextScript equipo = Texto("equipoText").gameObject.AddComponent<EquipoTextScript>();
        equipo.targetSelector = selector;
        equipo.equipoText = equipo.GetComponent<Text>();
    }

    static GameObject Pieza(string nombre, bool equipo1)
    {
        // The tag tells the teams apart: chapaEquipo1 for names that contain J1, and chapaEquipo2
        // otherwise.
        GameObject g = O(nombre, null, equipo1 ? "chapaEquipo1" : "chapaEquipo2");
        g.AddComponent<Rigidbody>();
        // The agent starts disabled, so Detalle reports it as off until something enables it.
        g.AddComponent<NavMeshAgent>().enabled = false;
        g.AddComponent<TargetIndicator>();
        g.AddComponent<ClickToMove>();
        g.AddComponent<PhotonView>();
        // Pieces have a collider radius of 3, and the ball has a radius of 2.
        g.AddComponent<SphereCollider>().radius = 3;
        // The Renderer sits on a child named Color, red for team 1 and blue for team 2; Detalle
        // finds it through GetComponentInChildren.
        C<Renderer>("Color", g).material.color = equipo1 ? Color.red : Color.blue;
        return g;
    }

    static GameObject Pelota<T>() where T : MonoBehaviour, new()
    {
        // Both balls carry the tag Ball, and the name follows T; the controller's ball field
        // points back at its own object.
        GameObject g = O(typeof(T) == typeof(BallController) ? "Ball" : "Ball_Real", null, "Ball");
        g.AddComponent<Rigidbody>();
        g.AddComponent<SphereCollider>().radius = 2;
        g.AddComponent<PhotonView>();
        Poner(g.AddComponent<T>(), "ball", g);
        return g;
    }
}
