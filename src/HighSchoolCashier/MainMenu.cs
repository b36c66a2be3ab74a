/*
 * Drives the main menu. StartGame hides the menu and opens the chapter menu through GameManager,
 * and ShowMenu brings the menu back. Escape opens an exit dialogue whose buttons quit the
 * application or close the dialogue. The ad banner is shown with the menu and hidden when the game
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ConsoliGSS;

namespace HighSchoolCashier
{
    public class MainMenu : MonoBehaviour
    {
        public Button start;
        public Button settings;
        public Button shop;
        public GameObject exitdialogue;
        public bool shopToggle;
        void Start()
        {
            
        }

        #region UI Updating
        //temporarily hide main menu
        void setMenuInteractable(bool toggle)
        {
            start.interactable = toggle;
            settings.interactable = toggle;
            shop.interactable = toggle;
            // Hiding the GameObject as well as disabling the buttons means ShowMenu has to run to
            // bring the menu back.
            gameObject.SetActive(toggle);

        }

        public void TogglePanel(bool toggle)
        {
            gameObject.SetActive(toggle);
        }

        #endregion

        public void ShowMenu()
        {
            ConsoliGSSUtills.showBanner();
            setMenuInteractable(true);
            SoundManager.instance.AmbientToggle();
        }
        //go to game manager to open chapter menu panel
        public void StartGame()
        {
            // Every fifth start passes true to ChapterMenu and restarts the tally: from 4 the
            // counter goes to 5, shopToggle becomes true and the counter returns to 0.
            GameManager.instance.shopCounter++;
            shopToggle = false;
            if (GameManager.instance.shopCounter == 5)
            {
                shopToggle = true;
                GameManager.instance.shopCounter = 0;
            }
            setMenuInteractable(false);
            GameManager.instance.ChapterMenu(shopToggle); //open chapter menu
            ConsoliGSSUtills.hideBanner();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {

                ConsoliGSSUtills.logScreen("Exit Ad Pressed");
                exitdialogue.SetActive(true);
                // Each Escape press starts its own coroutine, so an ad call follows two seconds
                // after every press.
                StartCoroutine(showExitAd());
            }
        }
        IEnumerator showExitAd()
        {
            yield return new WaitForSeconds(2f);
            ConsoliGSSUtills.showAd(0);
        }

        public void clickOnYEs()
        {
            ConsoliGSSUtills.logScreen("Exit Dialogue No Button");
            SoundManager.instance.PlayButtonSound();
            Application.Quit();
            exitdialogue.SetActive(false);
        }

        public void clickOnNo()
        {
            ConsoliGSSUtills.logScreen("Exit Dialogue Yes Button");
            SoundManager.instance.PlayButtonSound();
            exitdialogue.SetActive(false);
        }
    }
}
