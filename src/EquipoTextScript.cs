using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase que controla el comportamiento de el texto que muestra el color del equipo, si te toca rojo aparece alli
/// </summary>
public class EquipoTextScript : MonoBehaviour
{

    /// <summary>
    /// Shows the local team colour: chapaEquipo1 is Red, chapaEquipo2 is Blue, any other tag leaves
    /// the text unchanged.
    /// </summary>
    public TargetSelector targetSelector;

    public Text equipoText;

    private string optionEquipo;
    private string equipo;
    // Start is called before the first frame update
    void Start()
    {
        optionEquipo = targetSelector.getTagChapasEquipo();

        equipo = optionEquipo;

        if (equipo == "chapaEquipo1")
        {
            equipoText.text = "Red";
            equipoText.color = Color.red;
        }
        if (equipo == "chapaEquipo2")
        {
            equipoText.text = "Blue";
            equipoText.color = Color.blue;
        }
    }
    bool puesto = false;
    // Update is called once per frame
    void Update()
    {
        // If the tag was null at Start, this stays null and the label never updates.
        if (optionEquipo != null)
        {
            // Only redraws when the tag changes, instead of every frame.
            if (!equipo.Equals(targetSelector.getTagChapasEquipo()))
            {
                optionEquipo = targetSelector.getTagChapasEquipo();

                equipo = optionEquipo;

                if (equipo == "chapaEquipo1")
                {
                    equipoText.text = "Red";
                    equipoText.color = Color.red;
                }
                if (equipo == "chapaEquipo2")
                {
                    equipoText.text = "Blue";
                    equipoText.color = Color.blue;
                }
            }
        }

    }
}
