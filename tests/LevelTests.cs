/*
 * Drives the game through its level flow by typing button and wait commands, then checks the
 * screen text, the static player stats and the saved prefs. The tests assume a first launch with
 * 25 coins, 10 trays, 3 robots and 5 candy, and use the GameTest helpers StartLevel, Type, Look
 * and TextOf. They cover the level list and its locks, a level's instruction panel, the counter
 * layout, the three star results, the failed panel, and progress that survives Launch. Rewards
 * trace as 10 coins per star earned.
 */
using System.Linq;
using HighSchoolCashier;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LevelTests : GameTest
    {
        [Fact]
        public void TheLevelListShowsNumbersLocksAndRefusesALockedLevel()
        {
            Type("MainMenu.StartGame", "GameManager.OpenChapter");
            // LevelNumber3 reads "3", so the number labels count from 1. Only level 1 starts
            // unlocked, so level 2 shows its lock and no level shows stars yet.
            Assert.Equal("3", TextOf("LevelNumber3"));
            string screen = Look();
            Assert.DoesNotContain("Lock1", screen);
            Assert.Contains("Lock2", screen);
            Assert.DoesNotContain("Stars1", screen);
            // SelectLevel takes a zero-based index, so 1 is the locked second level. The refusal
            // plays the error sound and never opens the instruction panel with its LevelText.
            Type("GameManager.SelectLevel 1");
            Assert.Contains("SoundSource: incorrect playing", Look());
            Assert.DoesNotContain("LevelText", Look());
        }

        [Fact]
        public void ALevelsInstructionsShowItsTargetCoinsAndHelpers()
        {
            Type("MainMenu.StartGame", "GameManager.OpenChapter", "GameManager.SelectLevel 0");
            Assert.Equal(new[] { "Level: 1", "Customers Target: 1", "25", "10", "3", "5" },
                new[] { "LevelText", "TargetText", "CoinsText", "TraysText", "RobotsText", "CandyText" }.Select(TextOf));
        }

        [Fact]
        public void PlayingLaysOutTheCounterAndQueuesTheCustomers()
        {
            Type("MainMenu.StartGame", "GameManager.OpenChapter", "GameManager.SelectLevel 0", "GameManager.PlayLevel");
            // Level 1 lays out three items. Each is priced from PlayerStats.prices by its item
            // number, and each number is below 6.
            Level level = Level.instance;
            Assert.Equal(3, level.activeItems.Count);
            Assert.All(level.activeItems, item => Assert.Equal(PlayerStats.prices[item.itemNo], item.cost));
            Assert.All(level.activeItems, item => Assert.True(item.itemNo < 6));
            string screen = Look();
            // Placeholder3 is replaced while Placeholder4 remains, matching three customers queued
            // and a served count of 0/3.
            Assert.DoesNotContain("Placeholder3", screen);
            Assert.Contains("Placeholder4", screen);
            Assert.Contains("ServedText: \"0/3\"", screen);
            Assert.Contains("MusicSource: levelMusic playing", screen);
            Assert.Contains("Customer3", screen);
            Assert.DoesNotContain("Customer4", screen);
            // After three seconds the first customer has walked to its counter spot at (0, 20).
            Type("wait 3");
            Assert.Equal(20f, Find<Transform>("Customer1").position.y);
            Assert.Equal(0f, Find<Transform>("Customer1").position.x);
        }

        [Fact]
        public void EveryCustomerServedEarnsThreeStarsAndUnlocksTheNextLevel()
        {
            StartLevel(0);
            // Each Robot call serves the customer at the counter, and the waits let the next one
            // arrive. Serving all three earns 3 stars and +30, so 25 + 30 = 55 coins are saved.
            // Back on the list, level 2 unlocks and level 1 shows stars.
            Type("Level.Robot", "wait 5", "Level.Robot", "wait 5", "Level.Robot", "wait 3");
            Assert.Contains("ScoreText: \"Score: 3\"", Look());
            Assert.Equal("+30", TextOf("RewardText"));
            Assert.Equal(3, PlayerStats.levelStars[0]);
            Assert.Equal(55, PlayerPrefs.GetInt("coins"));
            Assert.Contains("MusicSource: levelCompleteSound playing", Look());
            Type("GameManager.BackToLevels");
            Assert.DoesNotContain("Lock2", Look());
            Assert.Contains("Stars1", Look());
        }

        [Fact]
        public void MoreThanTheTargetEarnsTwoStarsAndTheBestResultIsKept()
        {
            StartLevel(0);
            // Serving two of three beats the target of one, which earns 2 stars and +20.
            Type("Level.Robot", "wait 5", "Level.Robot", "wait 75");
            Assert.Equal("+20", TextOf("RewardText"));
            Assert.Equal(new[] { true, true, false }, new[] { "Star1", "Star2", "Star3" }.Select(star => Find<Transform>(star).gameObject.activeSelf));
            Assert.Equal(2, PlayerStats.levelStars[0]);
            // The replay serves only one customer after an 8 second wait and earns 1 star and +10.
            // levelStars still keeps the best result, 2, both in memory and in the saved
            // five-level levelstars array.
            Type("GameManager.BackToLevels", "GameManager.SelectLevel 0", "GameManager.PlayLevel", "wait 8", "Level.Robot", "wait 150");
            Assert.Equal("+10", TextOf("RewardText"));
            Assert.Equal(new[] { true, false, false }, new[] { "Star1", "Star2", "Star3" }.Select(star => Find<Transform>(star).gameObject.activeSelf));
            Assert.Equal(2, PlayerStats.levelStars[0]);
            Assert.Equal(new[] { 2, 0, 0, 0, 0 }, PlayerPrefsX.GetIntArray("levelstars"));
        }

        [Fact]
        public void MissingTheTargetOpensTheFailedPanel()
        {
            StartLevel(0);
            // With nobody served for 220 seconds the level ends below its target. The failed panel
            // and sound appear and no stars are stored. Backing out keeps level 2 locked and
            // brings back the selection music.
            Type("wait 220");
            Assert.Contains("LevelFailed: levelfailed", Look());
            Assert.Contains("SoundSource: levelFailedSound", Look());
            Assert.Equal(0, PlayerStats.levelStars[0]);
            Type("GameManager.BackToLevels");
            Assert.DoesNotContain("LevelFailed", Look());
            Assert.Contains("Lock2", Look());
            Assert.Contains("MusicSource: selectionScreenMusic playing", Look());
        }

        [Fact]
        public void ProgressIsKeptAcrossALaunch()
        {
            // With 2000 coins the card machine (machine2) is bought, and the Sound toggle turns
            // sound off before play.
            PlayerStats.coins = 2000;
            Type("Shop.TogglePanel true", "Shop.PurchaseCardMachine", "ButtonMovement.Sound");
            StartLevel(0);
            // The level uses all three robots and one candy and pays +30. After Launch the coins
            // therefore read 2000 - 1000 + 30 = 1030, with robots at 0, candy at 4, 3 stars, sound
            // still off and level 2 unlocked.
            Type("Level.Robot", "wait 5", "Level.FeedCandy", "Level.Robot", "wait 5", "Level.Robot", "wait 3");
            Launch();
            Assert.Equal(new[] { 1030, 10, 0, 4, 1 }, new[] { PlayerStats.coins, PlayerStats.trays, PlayerStats.robots, PlayerStats.coolCandy, PlayerStats.machine2 });
            Assert.Equal(3, PlayerStats.levelStars[0]);
            Assert.False(SoundManager.instance.sound.enabled);
            Type("MainMenu.StartGame", "GameManager.OpenChapter");
            Assert.DoesNotContain("Lock2", Look());
        }
    }
}
