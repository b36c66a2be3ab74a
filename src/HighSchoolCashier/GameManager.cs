/*
 * Drives the menus and one level at a time. It reads and writes PlayerStats arrays indexed by
 * level, from 0. The usual path runs from ChapterMenu to OpenChapter to SelectLevel to PlayLevel,
 * and from EndLevel to BackToLevels, which reopens the level list. SelectLevel stores the level
 * index that PlayLevel and EndLevel later use, so a level must be selected before it is played or
 * scored. Stars and the best score are kept at their maximum and saved, but only when the target
 * is reached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace HighSchoolCashier
{
    /// <summary>
    /// The game's hub: loads the saved game, opens the chapter, level and instruction panels,
    /// starts a level with its customers and scores it when the queue is empty.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// The first GameManager to wake becomes the instance; any later one destroys its own
        /// GameObject.
        /// </summary>
        public static GameManager instance = null;

        public int shopCounter;
        public LevelInstructions levelInstructions;
        public GameObject itemsReferenceObject; //its parent holds the counter items

        public ChapterSelection chapterSelection;
        public LevelSelection levelSelection;
        public LevelComplete levelComplete;
        public LevelFailed levelFailed;
        public Shop shop;
        public Level level;
        public Customer[] customers; //every customer in the scene, the queue takes the first ones
        /// <summary>
        /// Set only by SelectLevel and 0 until then.
        /// </summary>
        int levelNo;

        void Awake()
        {
            if (instance == null)
                instance = this;
            else if (instance != this)
                Destroy(gameObject);
        }

        void Start()
        {
            PlayerStats.Start();
            SoundManager.instance.PlayMusic();
        }

        public void ChapterMenu(bool shopToggle)
        {
            chapterSelection.TogglePanel(true);
            chapterSelection.ToggleAnimations(true);
            SoundManager.instance.PlaySelectionMusic();
            if (shopToggle)
            {
                shop.TogglePanel(true);
            }
        }

        //chapter button: open the level list
        public void OpenChapter()
        {
            SoundManager.instance.PlayButtonSound();
            chapterSelection.ToggleAnimations(false);
            chapterSelection.TogglePanel(false);
            levelSelection.TogglePanel(true);
            // Refreshes number, lock and stars for each level each time the list opens, so stars
            // earned in the last level show at once.
            for (int i = 0; i < PlayerStats.levelCount; i++)
            {
                levelSelection.levelNumberText[i].GetComponent<Text>().text = (i + 1).ToString();
                levelSelection.locks[i].SetActive(IsLocked(i));
                levelSelection.stars[i].SetActive(PlayerStats.levelStars[i] > 0);
            }
        }

        // The first level is always open; the others once the level before has stars.
        bool IsLocked(int level)
        {
            // For example, level index 2 stays locked while levelStars[1] is 0. Index 0 is never
            // locked.
            return level > 0 && PlayerStats.levelStars[level - 1] == 0;
        }

        //level button: show the level's instructions
        public void SelectLevel(int level)
        {
            if (IsLocked(level))
            {
                SoundManager.instance.PlayIncorrectSound();
                return;
            }
            SoundManager.instance.PlayButtonSound();
            levelNo = level;
            levelSelection.TogglePanel(false);
            levelInstructions.TogglePanel(true);
            // The shown number is 1-based, so index 0 reads "1".
            levelInstructions.SetLevelTarget((level + 1).ToString(), PlayerStats.levelTarget[level].ToString(), PlayerStats.coins.ToString());
            levelInstructions.trays.text = PlayerStats.trays.ToString();
            levelInstructions.robots.text = PlayerStats.robots.ToString();
            levelInstructions.candy.text = PlayerStats.coolCandy.ToString();
        }

        //play button: start the chosen level from a clean counter
        public void PlayLevel()
        {
            levelInstructions.TogglePanel(false);
            // Clears the counter from the previous level: the foods are hidden, and the clones are
            // destroyed and forgotten, so the list does not carry stale references into the next
            // level.
            foreach (Items item in level.food)
            {
                item.gameObject.SetActive(false);
            }
            foreach (GameObject clone in Items.clones)
            {
                Destroy(clone);
            }
            Items.clones.Clear();
            level.levelNo = levelNo;
            level.Load();

            // Take stops at the end of the array, so a count above the number of customers gives
            // them all.
            level.customers = customers.Take(PlayerStats.customerCount[levelNo]).ToList();
            // Every customer is hidden first, so those beyond this level's count stay hidden.
            foreach (Customer customer in customers)
            {
                customer.gameObject.SetActive(false);
            }
            foreach (Customer customer in level.customers)
            {
                customer.orderCount = PlayerStats.customerItems[levelNo];
                customer.customerTime = PlayerStats.customerTime[levelNo];
                // Each customer gets its own array built from the level's active items.
                customer.ActiveItems = level.activeItems.ToArray();
                customer.ResetCustomer();
            }
            // The served counter starts as "0/N"; with five customers it reads "0/5".
            level.uiTargetText.GetComponent<Text>().text = "0/" + level.customers.Count;
            levelInstructions.candyGamePlay.text = PlayerStats.coolCandy.ToString();
            levelInstructions.robotsGamePlay.text = PlayerStats.robots.ToString();
            SoundManager.instance.PlayLevelMusic();
            level.SpawnCustomer(level.customers.Count);
        }

        public void EndLevel()
        {
            int score = level.customerServedCount;
            int target = PlayerStats.levelTarget[levelNo];
            if (score >= target)
            {
                // Three stars means everyone was served, two means above target, and one means
                // exactly on target. For example, with five customers and a target of 3, serving 5
                // gives 3 stars, 4 gives 2 and 3 gives 1. If the target equals the customer count,
                // reaching it gives 3.
                int stars = score == level.customers.Count ? 3 : score > target ? 2 : 1;
                levelComplete.TogglePanel(true);
                levelComplete.Summary(stars, score);
                // Only improvements are kept, so replaying worse never lowers the saved stars or
                // score.
                PlayerStats.levelStars[levelNo] = System.Math.Max(PlayerStats.levelStars[levelNo], stars);
                PlayerStats.levelScore[levelNo] = System.Math.Max(PlayerStats.levelScore[levelNo], score);
                PlayerStats.Save();
                SoundManager.instance.PlayLevelCompleteMusic();
            }
            else
            {
                levelFailed.LoadFailed();
                SoundManager.instance.PlayLevelFailedSound();
            }
        }

        //continue button of the complete and failed panels
        public void BackToLevels()
        {
            // Both result panels are unloaded, whichever one was shown.
            levelComplete.Unload();
            levelFailed.UnloadFailed();
            level.Unload();
            OpenChapter();
            SoundManager.instance.PlaySelectionMusic();
        }
    }
}
