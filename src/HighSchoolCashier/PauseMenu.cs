/*
 * Pause menu panel that shows or hides its own GameObject.
 */
using UnityEngine;

namespace HighSchoolCashier
{
    public class PauseMenu : MonoBehaviour
    {
        public void TogglePanel(bool toggle)
        {
            gameObject.SetActive(toggle);
        }
    }
}
