/*
 * Example button handler that writes both dropdowns' selected indices to a text label, or an error
 * when the placeholder dropdown has no selection.
 */
using UnityEngine;
using TMPro;

namespace TMPro.Examples
{
    public class DropdownSample : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI text;

        [SerializeField]
        private TMP_Dropdown dropdownWithoutPlaceholder;

        [SerializeField]
        private TMP_Dropdown dropdownWithPlaceholder;

        public void OnButtonClick()
        {
            // Only the placeholder dropdown is checked; values 2 and 0 print "Selected values:", a
            // newline, then "2 - 0".
            text.text = (dropdownWithPlaceholder.value > -1) ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : "Error: Please make a selection";
        }
    }
}
