// Stand-in for the Unity engine (not Unity's code): UI, events, navigation agent and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>Handlers that the scene wires, as Unity's inspector does.</summary>
    public class UnityEvent
    {
        readonly List<Action> acciones = new List<Action>();
        public void AddListener(Action call) => acciones.Add(call);
        public void Invoke() { foreach (Action a in acciones) World.Proteger(a); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : MonoBehaviour { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public readonly UnityEvent onValueChanged = new UnityEvent();
        float valor;
        public float value
        {
            get => valor;
            // Unlike Unity's Slider, which clamps the value to minValue..maxValue and rounds it
            // when wholeNumbers is set, this stub stores any float as given and raises an
            // onValueChanged that carries no value.
            set { if (valor == value) return; valor = value; onValueChanged.Invoke(); }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.AI
{
    /// <summary>Keeps its destination; it does not move the piece.</summary>
    public class NavMeshAgent : Behaviour
    {
        public bool isStopped, pathPending, hasPath;
        public float remainingDistance, stoppingDistance;
        public Vector3 velocity, destination;

        /// <summary>
        /// This stub always returns true and leaves pathPending, hasPath and remainingDistance as
        /// they were, where Unity plans a path and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class StandaloneInputModule : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the registered scene at the end of the running world's frame.</summary>
        public static void LoadScene(string sceneName) => World.Current.EscenaPendiente = sceneName;
    }
}
