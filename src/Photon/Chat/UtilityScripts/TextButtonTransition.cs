/*
 * Switches a UI Text between two colours when the pointer enters or leaves it. An optional
 * Selectable gates the hover colour on whether that control is interactable. The text goes back to
 * NormalColor whenever the component is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Photon.Chat.UtilityScripts
{
    [RequireComponent(typeof (Text))]
    public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private Text _text;
        public Color NormalColor = Color.white;

        public Color HoverColor = Color.black;

        public Selectable Selectable;

        /// <summary>
        /// Awake runs before OnEnable, so _text is set before the first colour change.
        /// </summary>
        public void Awake()
        {
            this._text = this.GetComponent<Text>();
        }

        public void OnEnable()
        {
            this._text.color = NormalColor;
        }

        /// <summary>
        /// Resetting here means a text hidden while hovered doesn't show the hover colour when it
        /// comes back.
        /// </summary>
        public void OnDisable()
        {
            this._text.color = NormalColor;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (this.Selectable == null || this.Selectable.IsInteractable())
            {
                this._text.color = HoverColor;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (this.Selectable == null || this.Selectable.IsInteractable())
            {
                this._text.color = NormalColor;
            }
        }
    }
}
