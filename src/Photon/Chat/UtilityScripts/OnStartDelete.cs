/*
 * Removes its own GameObject as soon as the scene starts.
 */
using UnityEngine;

namespace Photon.Chat.UtilityScripts
{
    public class OnStartDelete : MonoBehaviour
    {
        void Start()
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
