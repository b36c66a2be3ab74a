/*
 * Shows or hides a chapter-selection panel and, separately, its animation and two smoke effects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    public class ChapterSelection : MonoBehaviour
    {
        public GameObject animations;
        public GameObject smoke1;
        public GameObject smoke2;

        public Image[] chapterImages;
        public static int ChapterStars;

        public void TogglePanel(bool toggle)
        {
            gameObject.SetActive(toggle);
        }

        public void ToggleAnimations(bool toggle)
        {
            // All three objects take the same flag, so they always appear and disappear together.
            animations.SetActive(toggle);
            smoke1.SetActive(toggle);
            smoke2.SetActive(toggle);
        }
        
    }
}
