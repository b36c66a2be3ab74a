/*
 * Shows and hides the level-failed panel by activating its own GameObject; ToggleFailedPanel
 * covers both cases, while LoadFailed and UnloadFailed cover one each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HighSchoolCashier
{
    public class LevelFailed : MonoBehaviour
    {
        public void ToggleFailedPanel(bool toggle)
        {
            gameObject.SetActive(toggle);
        }
        public void LoadFailed()
        {
            gameObject.SetActive(true);
        }
        IEnumerator WaitThenLoad()
        {
            yield return new WaitForSeconds(1.1f);
            
            StopCoroutine("WaitThenLoad");
        }
        public void UnloadFailed()
        {
            gameObject.SetActive(false);
        }

        
    }
}
