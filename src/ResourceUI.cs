/*
 * Shows one resource as a slider whose fill colour follows a gradient. Values stored in
 * MyCurrentValue are clamped between 0 and MyMaxValue.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResourceUI : MonoBehaviour
{
    public float MyMaxValue { get; set; }

    [SerializeField] private Slider slider;

    [SerializeField] private Gradient gradient;

    [SerializeField] private Image fill;

    private float currentFill;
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
            currentFill = currentValue;
        }
    }

    private float currentValue;

    public void Initialize(float currentValue, float maxValue)
    {
        // Max goes first so the clamp uses it; the fill colour is not updated until the next
        // SetValue.
        MyMaxValue = maxValue;
        MyCurrentValue = currentValue;
        slider.maxValue = maxValue;
        slider.value = currentValue;
    }

    public void SetValue(float value)
    {
        slider.value = value;
        MyCurrentValue = value;
        // The colour is sampled at the slider's normalized position; value 5 of max 20 gives 0.25.
        fill.color = gradient.Evaluate(slider.normalizedValue);
    }
}
