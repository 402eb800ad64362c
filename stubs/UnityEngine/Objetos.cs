// Stand-in for the Unity engine (not Unity's code): objects, components and behaviours of a world.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// The object and its children are marked destroyed and removed from the world at once,
        /// while Unity waits until after the current frame. Passing a component, which Unity would
        /// remove, throws an InvalidCastException here.
        /// </summary>
        public static void Destroy(Object o) => ((GameObject)o).Destruir();

        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).persistente = true;

        public static T FindObjectOfType<T>() where T : class => World.Current.Activos<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> componentes = new List<Component>();
        internal readonly World mundo;
        internal bool persistente, destruido;
        bool activo = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            componentes.Add(transform);
            mundo = World.Current;
            mundo?.objetos.Add(this);
        }

        public bool activeInHierarchy => activo && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Hides the object and its children; their behaviours get OnDisable, and OnEnable when shown again.</summary>
        public void SetActive(bool value)
        {
            List<(Behaviour, bool)> antes = Arbol().SelectMany(o => o.componentes.OfType<Behaviour>().Select(b => (b, o.activeInHierarchy))).ToList();
            activo = value;
            if (mundo?.nuevos == null)
                foreach ((Behaviour b, bool estaba) in antes)
                    if (b.enabled && estaba != b.gameObject.activeInHierarchy) World.Llamar(b, estaba ? "OnDisable" : "OnEnable");
        }

        IEnumerable<GameObject> Arbol() => new[] { this }.Concat(transform.hijos.SelectMany(h => h.gameObject.Arbol()));

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            componentes.Add(c);
            if (mundo?.nuevos != null) mundo.nuevos.Add(c);
            else mundo?.Despertar(c);
            return c;
        }

        internal void Enviar(string mensaje, params object[] args)
        {
            foreach (MonoBehaviour b in componentes.OfType<MonoBehaviour>().ToList()) World.Llamar(b, mensaje, args);
        }

        internal void Destruir()
        {
            foreach (GameObject o in Arbol().ToList()) { o.destruido = true; o.mundo?.objetos.Remove(o); }
        }

        public static GameObject Find(string name) => World.Current.objetos.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            World.Current.objetos.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            T c = GetComponent<T>();
            foreach (Transform h in transform.hijos)
                if (c == null && h.gameObject.activeInHierarchy) c = h.GetComponentInChildren<T>();
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> hijos = new List<Transform>();
        Transform padre;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// localPosition is the same field as position and ignores the parent, unlike Unity, where
        /// it is relative to the parent.
        /// </summary>
        public Vector3 localPosition { get => position; set => position = value; }

        public Transform parent
        {
            get => padre;
            set { padre?.hijos.Remove(this); padre = value; value?.hijos.Add(this); }
        }

        public Transform GetChild(int index) => hijos[index];
    }

    public class Behaviour : Component
    {
        bool activo = true;

        public bool enabled
        {
            get => activo;
            set
            {
                if (activo == value) return;
                activo = value;
                if (gameObject.activeInHierarchy && gameObject.mundo?.nuevos == null) World.Llamar(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool iniciado;
        internal bool Vivo => !gameObject.destruido && gameObject.activeInHierarchy && enabled;

        public void StartCoroutine(IEnumerator rutina) => gameObject.mundo.Empezar(this, rutina);
    }
}
