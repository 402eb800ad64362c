/*
 * Shows a slider's value on this object's Text in the form "label = value", once at Start and
 * again whenever ShowSliderValue is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SliderValueToText : MonoBehaviour
{
    public Slider sliderUI;
    public string sliderText;
    Text textSliderValue;

    // Start is called before the first frame update
    void Start()
    {
        textSliderValue = GetComponent<Text>();
        ShowSliderValue();
    }

    public void ShowSliderValue()
    {
        string message = sliderText + " = " + sliderUI.value;
        textSliderValue.text = message;
    }
}
