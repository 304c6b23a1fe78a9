/*
 * Drives a UI slider with whole numbers: MaxScale sets the maximum and fills the bar, while
 * CurrentScale moves only the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProjBarGenerator : MonoBehaviour
{
    [SerializeField] private Slider slider;

    public void MaxScale(int health)
    {
        slider.maxValue = health;
        slider.value = health;
    }

    public void CurrentScale(int health)
    {
        slider.value = health;
    }
}
