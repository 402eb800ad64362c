// Stand-in for the Unity engine (not Unity's code): rendering, sound, input, log and application calls.
// Nothing is drawn or heard: a renderer keeps a colour, an audio source whether it plays.
using System;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public enum KeyCode { Escape }

    /// <summary>One-frame input of the running world: the host presses, the frame's end clears.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => World.Current.Raton;
        public static bool GetMouseButtonDown(int button) => World.Current.botones.Contains(button);
        public static bool GetKeyDown(KeyCode key) => World.Current.teclas.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => World.Current.Escribir(message?.ToString());
        public static void LogError(object message) => World.Current.Escribir("Error: " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float segundos;
        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public static class Application
    {
        /// <summary>Ends the running world's game.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            World.Current.Cerrado = true;
        }
    }

    public static class PlayerPrefs
    {
        public static void DeleteAll() => World.Current.prefs.Clear();
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
