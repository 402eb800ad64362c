/*
 * Makes sure the scene has an EventSystem when it starts, creating one with a
 * StandaloneInputModule if none is found, so UI elements get pointer and keyboard input.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Photon.Chat.UtilityScripts
{
    public class EventSystemSpawner : MonoBehaviour
    {
        void Start()
        {
            EventSystem es = GameObject.FindObjectOfType<EventSystem>();
            if (es == null)
            {
                GameObject eventSystem = new GameObject("EventSystem");
                eventSystem.AddComponent<EventSystem>();
                eventSystem.AddComponent<StandaloneInputModule>();
            }
        }
    }
}
