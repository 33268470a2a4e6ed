/*
 * Drives one realm's power bar. Initialize sets the limit and starting value, and SetValue moves
 * the slider while keeping MyCurrentValue clamped between 0 and MyMaxValue.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RealmProgression : MonoBehaviour
{
    public Image background;
    public Image icon;

    public float MyMaxValue { get; set; }

    [SerializeField] private Slider slider;

    public float MyCurrentValue
    {
        get
        {
            return currentValue;
        }

        set
        {
            if (value > MyMaxValue)
            {
                currentValue = MyMaxValue;
            }
            else if (value < 0)
            {
                currentValue = 0;
            }
            else
            {
                currentValue = value;
            }
        }
    }

    private float currentValue;

    public void Initialize(float currentValue, float maxValue)
    {
        // Max is set before the value so the clamp uses the new limit: max 50 followed by value 60
        // stores 50.
        MyMaxValue = maxValue;
        MyCurrentValue = currentValue;
        slider.maxValue = maxValue;
        slider.value = currentValue;
    }

    public void SetValue(float value)
    {
        slider.value = value;
        MyCurrentValue = value;
    }
}
