/*
 * Checks the shop's purchases made with coins and its store purchases made with money. A coin
 * purchase must deduct the price, add the pack, refresh the counts and save them to PlayerPrefs.
 * When coins fall short it must play the error sound and change nothing. Store purchases grant
 * only through a direct PurchaseSuccessful call carrying the id the shop requested, which Sku
 * reads back from the [store] output.
 */
using System.Linq;
using HighSchoolCashier;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        // Types a store button; the id the shop asked for, as the store stand-in prints it.
        string Sku(string button)
        {
            Type("Shop." + button);
            // The last [store] line is taken, so each call reads its own request. For a line
            // "[store] x: ...", the second word x is returned with its colon trimmed.
            string line = output.ToString().Split('\n').Last(l => l.StartsWith("[store] "));
            return line.Split(' ')[1].TrimEnd(':');
        }

        [Fact]
        public void BuyingWithCoinsAddsThePackSavesAndShowsTheCounts()
        {
            PlayerStats.coins = 2000;
            // The three one-packs cost 930 together, taking 2000 down to 1070 and adding 10 trays,
            // 10 robots and 10 candy.
            Type("Shop.TogglePanel true", "Shop.PurchaseTrayPackOne", "Shop.PurchaseRobotPackOne", "Shop.PurchaseCandyPackOne");
            Assert.Equal(new[] { "1070", "20", "13", "15" }, new[] { TextOf("CoinsText"), TextOf("TraysText"), TextOf("RobotsText"), TextOf("CandyText") });
            // The scanner then costs 1000 and leaves 70 coins. Each count is saved under its own
            // key, with candy saved as "candy".
            Type("Shop.PurchaseScanner");
            Assert.Equal(new[] { 70, 20, 13, 15, 1 }, new[] { PlayerStats.coins, PlayerStats.trays, PlayerStats.robots, PlayerStats.coolCandy, PlayerStats.machine1 });
            Assert.Equal(new[] { 70, 20, 13, 15, 1 }, new[] { PlayerPrefs.GetInt("coins"), PlayerPrefs.GetInt("trays"), PlayerPrefs.GetInt("robots"), PlayerPrefs.GetInt("candy"), PlayerPrefs.GetInt("machine1") });
        }

        [Fact]
        public void TooFewCoinsPlaysTheErrorSoundAndChangesNothing()
        {
            // With only the starting 25 coins, the tray pack, the card machine and the three-robot
            // pack all fail. The stock and the saved coins stay as they were.
            Type("Shop.TogglePanel true", "Shop.PurchaseTrayPackOne");
            Assert.Contains("SoundSource: incorrect playing", Look());
            Type("Shop.PurchaseCardMachine", "Shop.PurchaseRobotPackThree");
            Assert.Equal(new[] { 25, 10, 3, 0 }, new[] { PlayerStats.coins, PlayerStats.trays, PlayerStats.robots, PlayerStats.machine2 });
            Assert.Equal(25, PlayerPrefs.GetInt("coins"));
        }

        [Fact]
        public void AnUnpaidStorePurchaseGrantsNothing()
        {
            Type("Shop.TogglePanel true");
            string coins = Sku("PurchaseCoinPackThree"), noAds = Sku("RemoveAds");
            Assert.EndsWith("coinpackthree", coins);
            // Pressing Restore grants nothing, and PurchaseSuccessful cannot be typed as a button.
            // Coins therefore stay at 25 and ads stay on.
            Type("Shop.ClickOnRestore", "Shop.PurchaseSuccessful " + coins, "Shop.PurchaseSuccessful " + noAds);
            Assert.Contains("no such button: Shop.PurchaseSuccessful", output.ToString());
            Assert.Equal(25, PlayerStats.coins);
            Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
            Assert.True(Find<Button>("RemoveAdsButton").enabled);
        }

        [Fact]
        public void APaidStoreCallbackGrantsCoinsOrRemovesAds()
        {
            Shop shop = Find<Shop>("Shop");
            Type("Shop.TogglePanel true");
            // Each pack's own requested id is passed back, granting 500, 1000 and 2500 coins on
            // top of 25 for 4025.
            foreach (string pack in new[] { "PurchaseCoinPackOne", "PurchaseCoinPackTwo", "PurchaseCoinPackThree" })
                shop.PurchaseSuccessful(Sku(pack));
            Assert.Equal(25 + 500 + 1000 + 2500, PlayerPrefs.GetInt("coins"));
            Assert.Equal("4025", TextOf("CoinsText"));

            // Removing ads also sets machine1 and machine2 to 1 and stops the banner. After Launch
            // the saved state disables and greys the RemoveAds button and keeps machine2.
            shop.PurchaseSuccessful(Sku("RemoveAds"));
            Assert.Equal(new[] { 1, 1 }, new[] { PlayerStats.machine1, PlayerStats.machine2 });
            Type("MainMenu.ShowMenu");
            Assert.DoesNotContain("[ads] banner shown", output.ToString());

            Launch();
            Type("Shop.TogglePanel true");
            Assert.False(Find<Button>("RemoveAdsButton").enabled);
            Assert.Equal(Color.gray, Find<Image>("RemoveAdsButton").color);
            Assert.Equal(1, PlayerStats.machine2);
        }

        [Fact]
        public void AnUnknownSkuPlaysTheErrorSoundAndGrantsNothing()
        {
            Type("Shop.TogglePanel true");
            // An id the shop does not know is rejected with the error sound and grants no coins.
            Find<Shop>("Shop").PurchaseSuccessful("other");
            Assert.Equal(25, PlayerStats.coins);
            Assert.Contains("SoundSource: incorrect playing", Look());
        }
    }
}
