/*
 * Holds the game's level table, item prices and the player's saved progress and shop stock as
 * static fields shared across the program. Start reads two JSON text assets from Resources into
 * parallel per-level lists and a price list. It then restores saved values from PlayerPrefs,
 * grants starting stock on first launch and sizes the star and score arrays to the level count.
 * Save writes everything, including a recomputed star total, while SaveShopOptions writes only the
 * shop counters and the first-launch flag. Start has to run before any of these fields are read.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace HighSchoolCashier
{
    public static class PlayerStats
    {

        /// <summary>
        /// One entry per level, in the same order as the lists filled by GetLevelInfo; Save sums
        /// levelStars into totalStars.
        /// </summary>
        public static int[] levelStars;
        public static int[] levelScore;
        public static int coins;
        public static int robots;
        public static int trays;
        public static int coolCandy;
        public static int levelCount;
        public static int firstTime;
        public static int totalStars;
        public static int machine1;
        public static int machine2;

        //Items
        public static List<int> activeItems = new List<int>();
        /// <summary>
        /// Parallel lists that GetLevelInfo appends to, one entry per level, so index i in each
        /// list describes the same level i of the Progression asset.
        /// </summary>
        public static List<int> totalItems = new List<int>();
        public static List<int> customerItems = new List<int>();
        public static List<float> customerTime = new List<float>();
        public static List<int> customerCount = new List<int>();
        public static List<int> levelTarget = new List<int>();
        public static List<bool> change = new List<bool>();
        /// <summary>
        /// One price per element of the "Items" array, in file order.
        /// </summary>
        public static List<float> prices = new List<float>();

        /// <summary>
        /// Scratch text reused for both assets, holding whichever one is being parsed.
        /// </summary>
        private static string jsonString;
        public static JsonData levelData;
        public static JsonData itemPrices;

        public static void Start()
        {

            TextAsset levelAsset = Resources.Load("Progression", typeof(TextAsset)) as TextAsset;
            TextAsset priceAsset = Resources.Load("Item Prices", typeof(TextAsset)) as TextAsset;

            if (levelAsset)
            {
                jsonString = levelAsset.text;
                levelData = JsonMapper.ToObject(jsonString);
                GetLevelInfo();

            }
            if (priceAsset)
            {
                jsonString = priceAsset.text;
                itemPrices = JsonMapper.ToObject(jsonString);
                GetItemInfo();
            }

           // These are zeroed before Load so that they start at zero when no save exists; when a
           // save exists, Load overwrites them.
           machine1=0;
           machine2=0;
           
            firstTime = 0;
            totalStars = 0;
            Load();
            Debug.Log("First Time: " + firstTime);
            // Load leaves firstTime at 0 when no first-launch flag is stored, so this branch runs
            // only on the first launch.
            if (firstTime == 0)
            {
                coins = 25;
                trays = 10;
                robots = 3;
                coolCandy = 5;
                firstTime = 1;
                SaveShopOptions();

            }


            // The stars and scores Load just read are kept when they fit levelCount; otherwise
            // they are rebuilt as zeros sized to levelCount, which is 0 when the Progression asset
            // is missing.
            if (levelStars == null || levelStars.Length != levelCount || levelScore.Length != levelCount)
            {
                levelStars = new int[levelCount];
                levelScore = new int[levelCount];
                for (int i = 0; i < levelStars.Length; i++)
                {
                    levelStars[i] = 0;
                    levelScore[i] = 0;
                }
            }

        }


        //pull from JSON file
        private static void GetItemInfo()
        {


            // Each price is turned into text and reparsed, so a value such as 2.5 in the file
            // becomes 2.5f.
            for (int i = 0; i < itemPrices["Items"].Count; i++)
            {
                prices.Add(float.Parse(itemPrices["Items"][i]["price"].ToString()));
            }
        }

        //pull from JSON file
        private static void GetLevelInfo()
        {

            // levelCount is the length of the "level" array and later sizes levelStars and
            // levelScore in Start. Each level entry is read through all seven keys, and the Parse
            // calls throw on text they cannot convert.
            levelCount = levelData["level"].Count;
            for (int i = 0; i < levelData["level"].Count; i++)
            {
                customerCount.Add(int.Parse(levelData["level"][i]["customers"].ToString()));
                customerItems.Add(int.Parse(levelData["level"][i]["customerItems"].ToString()));
                activeItems.Add(int.Parse(levelData["level"][i]["activeItems"].ToString()));
                totalItems.Add(int.Parse(levelData["level"][i]["totalItems"].ToString()));
                customerTime.Add(float.Parse(levelData["level"][i]["time"].ToString()));
                change.Add(bool.Parse(levelData["level"][i]["change"].ToString()));
                levelTarget.Add(int.Parse(levelData["level"][i]["target"].ToString()));

            }

        }


        public static void Load()
        {
            Debug.Log(PlayerPrefs.GetInt("coins") + " are total coins");
            // Without the stored first-launch flag there is no save at all, and every field keeps
            // the value it had before the call.
            if (PlayerPrefs.GetInt("firstTime") != 0)
            {
                levelScore = PlayerPrefsX.GetIntArray("levelscore");
                levelStars = PlayerPrefsX.GetIntArray("levelstars");
                coins = PlayerPrefs.GetInt("coins");
                coolCandy = PlayerPrefs.GetInt("candy");
                trays = PlayerPrefs.GetInt("trays");
                robots = PlayerPrefs.GetInt("robots");
                firstTime = PlayerPrefs.GetInt("firstTime");
                machine1 = PlayerPrefs.GetInt("machine1");
                machine2 = PlayerPrefs.GetInt("machine2");
                totalStars = PlayerPrefs.GetInt("totalStars");
                
            }
        }
        /// <summary>
        /// Needs levelStars and levelScore to be non-null, which Start ensures, because the loop
        /// below reads levelStars.Length.
        /// </summary>
        public static void Save()
        {
                PlayerPrefsX.SetIntArray("levelstars", levelStars);
                PlayerPrefsX.SetIntArray("levelscore", levelScore);
                PlayerPrefs.SetInt("coins", coins);
                PlayerPrefs.SetInt("candy", coolCandy);
                PlayerPrefs.SetInt("trays", trays);
                PlayerPrefs.SetInt("robots", robots);
                PlayerPrefs.SetInt("firstTime", firstTime);
                PlayerPrefs.SetInt("machine1", machine1);
                PlayerPrefs.SetInt("machine2", machine2);
                // The total is rebuilt from the per-level stars on every save instead of being
                // kept up to date elsewhere, for example stars {3, 2, 0} give totalStars 5.
                totalStars = 0;
                for (int i = 0; i < levelStars.Length; i++)
                    totalStars += levelStars[i];
                PlayerPrefs.SetInt("totalStars", totalStars);
                

        }
        
        /// <summary>
        /// Does not touch the level arrays or totalStars, which is why Start can call it on first
        /// launch before those arrays have been built.
        /// </summary>
        public static void SaveShopOptions()
        {
            PlayerPrefs.SetInt("coins", coins);
            // Reads the value back right after writing it and logs it.
            Debug.Log(PlayerPrefs.GetInt("coins") + " are total coins");
            PlayerPrefs.SetInt("candy", coolCandy);
            PlayerPrefs.SetInt("trays", trays);
            PlayerPrefs.SetInt("robots", robots);
            PlayerPrefs.SetInt("machine1", machine1);
            PlayerPrefs.SetInt("machine2", machine2);
            PlayerPrefs.SetInt("firstTime", firstTime);

        }


    }
}
