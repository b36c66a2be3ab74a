/*
 * Drives the shop panel. The tab methods show one of five tab objects, coin-priced methods trade
 * PlayerStats.coins for candy, robots, trays or machines, and store methods start in-app purchases
 * whose results arrive in PurchaseSuccessful. Each coin trade checks the balance first, so a short
 * balance only plays the incorrect sound and changes nothing. After a change,
 * PlayerStats.SaveShopOptions persists it and, for the packs, the level instruction texts are
 * refreshed to match. A remove-ads flag in PlayerPrefs decides whether the remove-ads button stays
 * usable across sessions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    /// <summary>
    /// As the IGSSInAppPurchases receiver, this shop is passed to every store call and handles the
    /// success, cancel and fail callbacks.
    /// </summary>
    public class Shop : MonoBehaviour, IGSSInAppPurchases
    {
        /// <summary>
        /// The five tab panel objects switched by the Open...Tab methods.
        /// </summary>
        public GameObject robotTab;
        public GameObject candyTab;
        public GameObject trayTab;
        public GameObject coinTab;
        /// <summary>
        /// removeAdTab is a tab panel; removeAdsButton is the button whose Button, Animator and
        /// Image are switched when ads are removed.
        /// </summary>
        public GameObject removeAdTab;
        public GameObject removeAdsButton;

        // Start is called before the first frame update
        void Start()
        {
            // RemoveAds defaults to 0 when unset; any nonzero value greys the button and stops its
            // Animator, the same look PurchaseSuccessful gives it.
            if(PlayerPrefs.GetInt("RemoveAds", 0) == 0)
            {
                removeAdsButton.GetComponent<Button>().enabled = true;
            }
            else
            {
                removeAdsButton.GetComponent<Button>().enabled = false;
                removeAdsButton.GetComponent<Animator>().enabled = false;
                removeAdsButton.GetComponent<Image>().color = Color.gray;
                
            }
        }

        /// <summary>
        /// Shows or hides the whole shop object; the tab choice inside is left as it was.
        /// </summary>
        public void TogglePanel(bool toggle)
        {
            gameObject.SetActive(toggle);
        }

        /// <summary>
        /// Sets all five tab objects rather than only the old one, so the result does not depend on
        /// which tab was open.
        /// </summary>
        public void OpenRobotTab()
        {
            SoundManager.instance.PlayButtonSound();
            robotTab.SetActive(true);
            trayTab.SetActive(false);
            candyTab.SetActive(false);
            coinTab.SetActive(false);
            removeAdTab.SetActive(false);
        }

        public void OpenCandyTab()
        {
            SoundManager.instance.PlayButtonSound();
            robotTab.SetActive(false);
            trayTab.SetActive(false);
            candyTab.SetActive(true);
            coinTab.SetActive(false);
            removeAdTab.SetActive(false);
        }

        public void OpenTrayTab()
        {
            SoundManager.instance.PlayButtonSound();
            robotTab.SetActive(false);
            trayTab.SetActive(true);
            candyTab.SetActive(false);
            coinTab.SetActive(false);
            removeAdTab.SetActive(false);
        }

        public void OpenCoinTab()
        {
            SoundManager.instance.PlayButtonSound();
            robotTab.SetActive(false);
            trayTab.SetActive(false);
            candyTab.SetActive(false);
            coinTab.SetActive(true);
            removeAdTab.SetActive(false);
        }
        /// <summary>
        /// Unlike the other tab methods, this one hides all five tabs and shows none.
        /// </summary>
        public void OpenMachineTab()
        {
            SoundManager.instance.PlayButtonSound();
            robotTab.SetActive(false);
            trayTab.SetActive(false);
            candyTab.SetActive(false);
            coinTab.SetActive(false);
            removeAdTab.SetActive(false);
        }

        public void OpenRemoveAdTab()
        {
            SoundManager.instance.PlayButtonSound();
            robotTab.SetActive(false);
            trayTab.SetActive(false);
            candyTab.SetActive(false);
            coinTab.SetActive(false);
            removeAdTab.SetActive(true);
        }

        /// <summary>
        /// Only starts the store purchase; the button is greyed and the flag saved later, in
        /// PurchaseSuccessful.
        /// </summary>
        public void RemoveAds()
        {
            SoundManager.instance.PlayButtonSound();
            // Logs through ConsoliGSSUtills before the product request is sent.
            ConsoliGSSUtills.logScreen("Remove Ads button pressed from shop dialogue");
            GSSInAppPurchases.PurchaseItem("com.melrovik.highschool.cafe.cashier.girl.removeads", this);
        }

        /// <summary>
        /// Spends 1000 coins and sets PlayerStats.machine1 to 1; unlike the packs, no level
        /// instruction text is updated here.
        /// </summary>
        public void PurchaseScanner()
        {
            // The check uses >=, so exactly 1000 coins is enough and leaves 0.
            if (PlayerStats.coins >= 1000)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 1000;
                PlayerStats.machine1 = 1;
                PlayerStats.SaveShopOptions();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// Same as PurchaseScanner, but sets PlayerStats.machine2.
        /// </summary>
        public void PurchaseCardMachine()
        {
            if (PlayerStats.coins >= 1000)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 1000;
                PlayerStats.machine2 = 1;
                PlayerStats.SaveShopOptions();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// Candy packs cost 20 coins per candy at every size: 10 for 200, 25 for 500, 50 for 1000.
        /// </summary>
        public void PurchaseCandyPackOne()
        {
            if (PlayerStats.coins >= 200)
            {
                SoundManager.instance.PlayButtonSound();
                // Example: with 650 coins, 650 >= 200 passes, coins drop to 450 and candy rises by
                // 10 before the save.
                PlayerStats.coins -= 200;
                PlayerStats.coolCandy += 10;
                PlayerStats.SaveShopOptions();
                // Both the coin and candy labels are refreshed, since the pack changes both
                // counts.
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
                GameManager.instance.levelInstructions.candy.text = PlayerStats.coolCandy.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// Pack two gives 25 candy for 500 coins; it updates the candy label first and then the
        /// coin label, with the same result.
        /// </summary>
        public void PurchaseCandyPackTwo()
        {
            if (PlayerStats.coins >= 500)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 500;
                PlayerStats.coolCandy += 25;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.candy.text = PlayerStats.coolCandy.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();

            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        public void PurchaseCandyPackThree()
        {
            if (PlayerStats.coins >= 1000)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 1000;
                PlayerStats.coolCandy += 50;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.candy.text = PlayerStats.coolCandy.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// Robot packs get cheaper per robot as they grow: 70 coins each for 10, 56 for 25, 40 for
        /// 50.
        /// </summary>
        public void PurchaseRobotPackOne()
        {
            if (PlayerStats.coins >= 700)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 700;
                PlayerStats.robots += 10;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.robots.text = PlayerStats.robots.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// With exactly 1400 coins, the check passes and leaves 0 coins and 25 more robots.
        /// </summary>
        public void PurchaseRobotPackTwo()
        {
            if (PlayerStats.coins >= 1400)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 1400;
                PlayerStats.robots += 25;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.robots.text = PlayerStats.robots.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }
        }

        /// <summary>
        /// Largest robot pack: 2000 coins for 50 robots.
        /// </summary>
        public void PurchaseRobotPackThree()
        {
            if (PlayerStats.coins >= 2000)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 2000;
                PlayerStats.robots += 50;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.robots.text = PlayerStats.robots.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// Tray packs cost 3 coins per tray for 10, then 4 per tray for the 25 and 50 packs.
        /// </summary>
        public void PurchaseTrayPackOne()
        {
            if (PlayerStats.coins >= 30)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 30;
                PlayerStats.trays += 10;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.trays.text = PlayerStats.trays.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }
        }

        /// <summary>
        /// With 99 coins the check fails: only the incorrect sound plays and nothing is saved.
        /// </summary>
        public void PurchaseTrayPackTwo()
        {
            if (PlayerStats.coins >= 100)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 100;
                PlayerStats.trays += 25;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.trays.text = PlayerStats.trays.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// 200 coins for 50 trays; the robot and candy counts are untouched.
        /// </summary>
        public void PurchaseTrayPackThree()
        {
            if (PlayerStats.coins >= 200)
            {
                SoundManager.instance.PlayButtonSound();
                PlayerStats.coins -= 200;
                PlayerStats.trays += 50;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.trays.text = PlayerStats.trays.ToString();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();

            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }

        }

        /// <summary>
        /// Coin packs are bought through the store, not with coins; PurchaseSuccessful adds 500,
        /// 1000 or 2500 coins by product id.
        /// </summary>
        public void PurchaseCoinPackOne()
        {
            SoundManager.instance.PlayButtonSound();
            ConsoliGSSUtills.logScreen("buy coin pack one button pressed from shop dialogue");
            GSSInAppPurchases.PurchaseItem("com.melrovik.highschool.cafe.cashier.girl.coinpackone", this);
       
        }

        public void PurchaseCoinPackTwo()
        {
            SoundManager.instance.PlayButtonSound();
            ConsoliGSSUtills.logScreen("buy coin pack two button pressed from shop dialogue");
            GSSInAppPurchases.PurchaseItem("com.melrovik.highschool.cafe.cashier.girl.coinpacktwo", this);
        }

        public void PurchaseCoinPackThree()
        {
            SoundManager.instance.PlayButtonSound();
            ConsoliGSSUtills.logScreen("buy coin pack three button pressed from shop dialogue");
            GSSInAppPurchases.PurchaseItem("com.melrovik.highschool.cafe.cashier.girl.coinpackthree", this);

        }


        /// <summary>
        /// Matches the product id exactly and applies its reward; any other id only plays the
        /// incorrect sound and changes no stats.
        /// </summary>
        public void PurchaseSuccessful(string sku)
        {
            if (sku.Equals("com.melrovik.highschool.cafe.cashier.girl.removeads"))
            {
                // For remove ads, the button is disabled and greyed, the flag is written for the
                // next Start, ads are removed through ConsoliGSSUtills, and both machine flags are
                // set to 1 and saved.
                ConsoliGSSUtills.logScreen("Remove Ads Purchased");
                removeAdsButton.GetComponent<Button>().enabled = false;
                removeAdsButton.GetComponent<Image>().color = Color.gray;
                removeAdsButton.GetComponent<Animator>().enabled = false;
                PlayerPrefs.SetInt("RemoveAds", 1);
                ConsoliGSSUtills.removeAds();
                // Remove ads also unlocks both machines, the same flags the 1000-coin purchases
                // set.
                PlayerStats.machine1 = 1;
                PlayerStats.machine2 = 1;
                PlayerStats.SaveShopOptions();
            }
            else if (sku.Equals("com.melrovik.highschool.cafe.cashier.girl.coinpackone"))
            {
                ConsoliGSSUtills.logScreen("500 Coins Purchased");
                // Each coin grant adds to the current balance, saves, then updates the coin label.
                PlayerStats.coins += 500;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else if (sku.Equals("com.melrovik.highschool.cafe.cashier.girl.coinpacktwo"))
            {
                ConsoliGSSUtills.logScreen("1000 Coins Purchased");
                PlayerStats.coins += 1000;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else if (sku.Equals("com.melrovik.highschool.cafe.cashier.girl.coinpackthree"))
            {
                // Largest pack: 2500 coins, matching the logged message.
                ConsoliGSSUtills.logScreen("2500 Coins Purchased");
                PlayerStats.coins += 2500;
                PlayerStats.SaveShopOptions();
                GameManager.instance.levelInstructions.coins.text = PlayerStats.coins.ToString();
            }
            else
            {
                SoundManager.instance.PlayIncorrectSound();
            }
        }

        /// <summary>
        /// Hands this shop to the store's restore call as the receiver.
        /// </summary>
        public void ClickOnRestore()
        {
            // button call for restore button
            GSSInAppPurchases.restorePurchases(this);
        }

        /// <summary>
        /// The cancel and failure callbacks do nothing, so no coins, flags or sounds change.
        /// </summary>
        public void PurchaseCanceled(string sku)
        {
        }

        public void PurchaseFailed(string sku)
        {
        }
    }
}
