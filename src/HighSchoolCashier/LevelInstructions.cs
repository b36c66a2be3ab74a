/*
 * Holds the text fields of the level instructions panel and the in-game candy and robot counters,
 * which Level writes to directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class LevelInstructions : MonoBehaviour
    {
        public Text targetText;
        public Text levelText;
        public Text coins;
        public Text trays;
        public Text robots;
        public Text candy;
        public Text candyGamePlay;
        public Text robotsGamePlay;
        /// <summary>
        /// Fills the panel with the level and target behind fixed labels, and shows the coin count
        /// as given.
        /// </summary>
        public void SetLevelTarget(string level, string target, string currentCoins)
        {
            targetText.text = "Customers Target: " + target;
            levelText.text = "Level: " + level;
            coins.text = currentCoins;
        }
        public void TogglePanel(bool toggle)
        {
            gameObject.SetActive(toggle);
        }

        
    }
}
