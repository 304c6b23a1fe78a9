/*
 * Drives a UI slider with decimal values: MaxScale sets the maximum and fills the bar, while
 * CurrentScale moves only the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProjHealthBar : MonoBehaviour
{
    [SerializeField] private Slider slider;

    public void MaxScale(float health)
    {
        slider.maxValue = health;
        slider.value = health;
    }

    public void CurrentScale(float health)
    {
        slider.value = health;
    }
}
