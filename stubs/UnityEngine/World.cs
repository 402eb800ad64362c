// Stand-in for the Unity engine (not Unity's code): a world is one player's running game.
// Two worlds live in one process on one clock; static engine calls act on the world that runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Photon")]

namespace UnityEngine
{
    public class World
    {
        public const float Paso = 0.02f;
        public static readonly List<World> Todos = new List<World>();
        public static World Current;
        public static long Frames;
        public static double Ahora => Frames * 0.02;
        public static TextWriter Salida = Console.Out;
        public static readonly Dictionary<string, Action> Escenas = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static event Action Reinicio;
        public static event Action<World> FinDeFrame;

        public readonly string Nombre;
        public string Escena, EscenaPendiente;
        public bool Cerrado;
        public Vector3 Raton;
        public readonly Queue<Action> Red = new Queue<Action>();
        internal readonly List<GameObject> objetos = new List<GameObject>();
        internal List<Component> nuevos;
        internal readonly HashSet<int> botones = new HashSet<int>();
        internal readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
        internal readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        readonly List<Corrutina> corrutinas = new List<Corrutina>();
        GameObject bajoRaton, señalado;
        HashSet<string> logFrame = new HashSet<string>(), logAnterior = new HashSet<string>();
        readonly Dictionary<string, int> repetidas = new Dictionary<string, int>();

        class Corrutina { public MonoBehaviour dueño; public IEnumerator it; public double cuando; public long frame; }

        public World(string nombre) { Nombre = nombre; Todos.Add(this); }

        /// <summary>Forgets every world and restarts the clock.</summary>
        public static void Reiniciar()
        {
            Todos.Clear();
            Frames = 0;
            Current = null;
            Reinicio?.Invoke();
        }

        /// <summary>Every world runs one frame, then the clock moves on one step.</summary>
        public static void Tick()
        {
            foreach (World w in Todos.ToList()) w.Frame();
            Frames++;
        }

        public void Hacer(Action a)
        {
            World antes = Current;
            Current = this;
            try { a(); } finally { Current = antes; }
        }

        public void Frame()
        {
            if (Cerrado) return;
            Hacer(() =>
            {
                while (Red.Count > 0 && EscenaPendiente == null) Proteger(Red.Dequeue());
                MensajesDelRaton();
                foreach (MonoBehaviour b in Activos<MonoBehaviour>().ToList())
                    if (!b.iniciado && b.Vivo) { b.iniciado = true; Llamar(b, "Start"); }
                // FixedUpdate runs exactly once per frame here, before Update, on a fixed 0.02 s
                // clock; Unity may run it zero or several times per frame, depending on frame
                // time.
                foreach (MonoBehaviour b in Activos<MonoBehaviour>().ToList()) if (b.Vivo) Llamar(b, "FixedUpdate");
                foreach (MonoBehaviour b in Activos<MonoBehaviour>().ToList()) if (b.Vivo) Llamar(b, "Update");
                foreach (Corrutina c in corrutinas.ToList())
                {
                    if (c.dueño.gameObject.destruido || !c.dueño.gameObject.activeInHierarchy) { corrutinas.Remove(c); continue; }
                    if (c.frame < Frames && c.cuando <= Ahora + 1e-9) Avanzar(c);
                }
                FinDeFrame?.Invoke(this);
                if (EscenaPendiente != null) Cargar(EscenaPendiente);
                botones.Clear();
                teclas.Clear();
                FinDeLog();
            });
        }

        /// <summary>Replaces the world's objects, all but those kept by DontDestroyOnLoad, with a registered scene.</summary>
        public void Cargar(string escena)
        {
            Hacer(() =>
            {
                EscenaPendiente = null;
                foreach (GameObject o in objetos.ToList()) if (!o.persistente) o.Destruir();
                bajoRaton = señalado = null;
                Escena = escena;
                // Unity writes no console line on loading a scene; this stub logs one, so it shows
                // in the captured output.
                Debug.Log("Scene " + escena);
                Construir(() => { Escenas[escena](); return 0; });
            });
        }

        /// <summary>Builds objects; Awake and OnEnable run once the builder has set their fields.</summary>
        public T Construir<T>(Func<T> constructor)
        {
            List<Component> antes = nuevos;
            List<Component> lista = nuevos = new List<Component>();
            T hecho;
            try { hecho = constructor(); } finally { nuevos = antes; }
            foreach (Component c in lista) Despertar(c);
            return hecho;
        }

        internal void Despertar(Component c)
        {
            if (!(c is Behaviour b) || c.gameObject.destruido) return;
            if (b is MonoBehaviour) Llamar(b, "Awake");
            if (b.enabled && c.gameObject.activeInHierarchy) Llamar(b, "OnEnable");
        }

        public GameObject Buscar(string nombre) => objetos.FirstOrDefault(o => o.name == nombre);

        public IEnumerable<T> Activos<T>() =>
            objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled);

        // Pointer messages: OnMouseExit/OnMouseEnter when the object under the pointer changes, OnMouseDown on a left press.
        void MensajesDelRaton()
        {
            // Only OnMouseExit, OnMouseEnter and OnMouseDown are sent here; Unity also sends
            // OnMouseOver every frame, plus OnMouseUp and OnMouseDrag, which this stub never
            // sends.
            GameObject ahora = Physics.Raycast(Camera.Rayo(Raton), out RaycastHit hit) ? hit.objeto : null;
            if (ahora != bajoRaton)
            {
                if (bajoRaton != null && !bajoRaton.destruido) bajoRaton.Enviar("OnMouseExit");
                bajoRaton = ahora;
                ahora?.Enviar("OnMouseEnter");
            }
            if (ahora != null && botones.Contains(0)) ahora.Enviar("OnMouseDown");
        }

        /// <summary>The host reports that two objects touch; each gets OnCollisionEnter with the other.</summary>
        public void Tocar(GameObject a, GameObject b)
        {
            // The contact point is the midpoint of the two positions, not a physics contact, and
            // Collision carries only the other object and that point; Unity also reports contacts
            // and relative velocity.
            Vector3 punto = (a.transform.position + b.transform.position) * 0.5f;
            Hacer(() =>
            {
                a.Enviar("OnCollisionEnter", new Collision(b, punto));
                b.Enviar("OnCollisionEnter", new Collision(a, punto));
            });
        }

        /// <summary>The UI pointer enters o (null: nothing) and leaves the object before.</summary>
        public void Señalar(GameObject o)
        {
            Hacer(() =>
            {
                var datos = new EventSystems.PointerEventData(null);
                if (señalado != null) foreach (var h in señalado.componentes.OfType<EventSystems.IPointerExitHandler>().ToList()) Proteger(() => h.OnPointerExit(datos));
                Vector2 p = new Vector2(Raton.x, Raton.y);
                señalado = o != null && o.componentes.OfType<ICanvasRaycastFilter>().All(f => f.IsRaycastLocationValid(p, Camera.main)) ? o : null;
                if (señalado != null) foreach (var h in señalado.componentes.OfType<EventSystems.IPointerEnterHandler>().ToList()) Proteger(() => h.OnPointerEnter(datos));
            });
        }

        public void Pulsar(int boton) => botones.Add(boton);
        public void Pulsar(KeyCode tecla) => teclas.Add(tecla);

        internal void Empezar(MonoBehaviour dueño, IEnumerator it) => Avanzar(new Corrutina { dueño = dueño, it = it });

        void Avanzar(Corrutina c)
        {
            bool sigue = false;
            Proteger(() => sigue = c.it.MoveNext());
            corrutinas.Remove(c);
            if (!sigue) return;
            // Only WaitForSeconds delays the resume, measured on the fixed 0.02 s clock; any other
            // yielded value, a nested IEnumerator included, waits one frame here, whereas Unity
            // waits for a nested coroutine to finish.
            c.cuando = Ahora + (c.it.Current is WaitForSeconds w ? w.segundos : 0);
            c.frame = Frames;
            corrutinas.Add(c);
        }

        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Metodo(Type t, string nombre)
        {
            if (metodos.TryGetValue((t, nombre), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(y => y.Name == nombre);
            return metodos[(t, nombre)] = m;
        }

        /// <summary>Calls a message by name, private ones too; one that returns IEnumerator runs as a coroutine.</summary>
        internal static void Llamar(Component c, string mensaje, params object[] args)
        {
            MethodInfo m = Metodo(c.GetType(), mensaje);
            if (m != null) Invocar(c, m, args);
        }

        public static void Invocar(Component c, MethodInfo m, object[] args)
        {
            Proteger(() =>
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            });
        }

        /// <summary>A script's exception is logged, as Unity's console does, and the frame goes on.</summary>
        public static void Proteger(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t) e = t.InnerException;
                MethodBase m = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod())
                    .FirstOrDefault(x => x?.DeclaringType?.Namespace?.StartsWith("System") != true);
                string donde = m == null ? "" : " (" + m.DeclaringType?.Name + "." + m.Name + ")";
                Debug.LogError(e.GetType().Name + ": " + e.Message + donde);
            }
        }

        // A line repeated frame after frame is printed once, then with its count when the run ends.
        internal void Escribir(string linea)
        {
            bool repetida = logAnterior.Contains(linea);
            logFrame.Add(linea);
            if (repetida) repetidas[linea] = repetidas.TryGetValue(linea, out int n) ? n + 1 : 1;
            else Salida.WriteLine("[" + Nombre + "] " + linea);
        }

        void FinDeLog()
        {
            foreach (string l in repetidas.Keys.Where(l => !logFrame.Contains(l)).ToList()) Volcar(l);
            logAnterior = logFrame;
            logFrame = new HashSet<string>();
        }

        void Volcar(string l)
        {
            Salida.WriteLine("[" + Nombre + "] " + l + " (repeated " + repetidas[l] + " more times)");
            repetidas.Remove(l);
        }

        /// <summary>Prints the counts of lines still repeating.</summary>
        public void Volcar()
        {
            foreach (string l in repetidas.Keys.ToList()) Volcar(l);
        }
    }
}
