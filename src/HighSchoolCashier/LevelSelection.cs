/*
 * Level selection panel holding per-level lock, star and number objects, shown or hidden as a
 * whole.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class LevelSelection : MonoBehaviour
    {
        public GameObject[] locks;
        public GameObject[] stars;
        public GameObject[] levelNumberText;
        public void TogglePanel(bool toggle)
        {
            gameObject.SetActive(toggle);
        }
    }
}
