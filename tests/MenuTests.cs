/*
 * Checks the main menu and its panels from launch: the data and starting stock read on a first
 * run, and saved music and sound settings. It also covers the start button's chapter screen with
 * its shop opening on every fifth start, the settings fan-out, the exit dialog with its delayed
 * ad, the shop tabs and the pause panel. Lines tagged [ads], or starting with open, are read from
 * the captured output to see what the game called outside itself.
 */
using HighSchoolCashier;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void FirstLaunchReadsTheDataGrantsTheStartingStockAndShowsTheMenu()
        {
            // A first launch loads five levels and the price table, grants 25 coins, 10 trays, 3
            // robots and 5 candy, and saves the coins.
            Assert.Equal(5, PlayerStats.levelCount);
            Assert.Equal(2.5f, PlayerStats.prices[1]);
            Assert.Equal(new[] { 25, 10, 3, 5 }, new[] { PlayerStats.coins, PlayerStats.trays, PlayerStats.robots, PlayerStats.coolCandy });
            Assert.Equal(25, PlayerPrefs.GetInt("coins"));
            string screen = Look();
            Assert.Contains("StartButton", screen);
            Assert.Contains("MusicSource: menuMusic playing", screen);
        }

        [Fact]
        public void SavedSettingsSilenceMusicAndSoundAtLaunch()
        {
            // Both statuses are stored as 0 before Launch so the game reads them at startup. Both
            // audio sources then come up disabled, the menu shows MusicOff, and starting a game
            // plays nothing.
            PlayerPrefs.SetInt("MusicStatus", 0);
            PlayerPrefs.SetInt("soundStatus", 0);
            Launch();
            Assert.False(SoundManager.instance.music.enabled);
            Assert.False(SoundManager.instance.sound.enabled);
            Assert.Contains("MusicOff", Look());
            Type("MainMenu.StartGame");
            Assert.DoesNotContain("playing", Look());
        }

        [Fact]
        public void StartingAGameOpensTheChaptersAndEveryFifthStartTheShop()
        {
            // The first start hides the banner and the menu, shows the chapters with selection
            // music, and leaves the shop closed.
            Type("MainMenu.StartGame");
            Assert.Contains("[ads] banner hidden", output.ToString());
            Assert.False(Find<MainMenu>("MainMenu").gameObject.activeSelf);
            Assert.Contains("Chapter1", Look());
            Assert.Contains("MusicSource: selectionScreenMusic playing", Look());
            Assert.DoesNotContain("RobotTab", Look());

            Type("MainMenu.ShowMenu");
            Assert.Contains("[ads] banner shown", output.ToString());
            Assert.Contains("StartButton", Look());
            // Starts two, three and four leave the shop closed. The fifth start, typed next, opens
            // it and shows RobotTab.
            Type("MainMenu.StartGame", "MainMenu.ShowMenu", "MainMenu.StartGame", "MainMenu.ShowMenu", "MainMenu.StartGame", "MainMenu.ShowMenu");
            Assert.DoesNotContain("RobotTab", Look());
            Type("MainMenu.StartGame");
            Assert.Contains("RobotTab", Look());
        }

        [Fact]
        public void SettingsFanOutSwitchAndSaveAndOpenThePrivacyPage()
        {
            // Setting fans the buttons out over about a second, moving SoundButton to y 13 and
            // ShopSettingButton to y 7. Pressing it again folds SoundButton back to y 5.
            Type("ButtonMovement.Setting", "wait 1");
            Assert.Equal(13f, Find<Transform>("SoundButton").position.y);
            Assert.Equal(7f, Find<Transform>("ShopSettingButton").position.y);
            Type("ButtonMovement.Setting", "wait 1");
            Assert.Equal(5f, Find<Transform>("SoundButton").position.y);

            // Each toggle flips its saved status between 1 and 0 along with the matching source's
            // enabled flag. Turning music back on is expected to play levelMusic.
            Type("ButtonMovement.Music", "ButtonMovement.Sound");
            Assert.Equal(0, PlayerPrefs.GetInt("MusicStatus"));
            Assert.Equal(0, PlayerPrefs.GetInt("soundStatus"));
            Assert.False(SoundManager.instance.music.enabled);
            Type("ButtonMovement.Music");
            Assert.Equal(1, PlayerPrefs.GetInt("MusicStatus"));
            Assert.Contains("MusicSource: levelMusic playing", Look());

            // About slides PrivacyButton to x -6. Clicking it writes an open line for an http link
            // and hides the button a second later.
            Type("ButtonMovement.About", "wait 1");
            Assert.Equal(-6f, Find<Transform>("PrivacyButton").position.x);
            Type("ButtonMovement.clickOnPrivacyButton", "wait 1");
            Assert.Contains("open http", output.ToString());
            Assert.False(Find<Transform>("PrivacyButton").gameObject.activeSelf);
        }

        [Fact]
        public void EscapeOpensTheExitDialogAndAsksForAnAd()
        {
            // Escape shows the exit dialog within a second, but the ad is only shown after a
            // further 1.1 seconds. No closes the dialog and YEs sets Engine.quit.
            Type("key Escape", "wait 1");
            Assert.Contains("ExitDialogue", Look());
            Assert.DoesNotContain("[ads] ad 0", output.ToString());
            Type("wait 1.1");
            Assert.Contains("[ads] ad 0 shown", output.ToString());
            Type("MainMenu.clickOnNo");
            Assert.DoesNotContain("ExitDialogue", Look());
            Type("MainMenu.clickOnYEs");
            Assert.True(Engine.quit);
        }

        [Fact]
        public void ShopTabsShowOneAtATime()
        {
            Type("Shop.TogglePanel true", "Shop.OpenCoinTab");
            Assert.Contains("CoinTab", Look());
            Assert.DoesNotContain("RobotTab", Look());
            // The machine tab hides all five other tabs listed here.
            Type("Shop.OpenMachineTab");
            string screen = Look();
            foreach (string tab in new[] { "RobotTab", "CandyTab", "TrayTab", "CoinTab", "RemoveAdTab" })
                Assert.DoesNotContain(tab, screen);
        }

        [Fact]
        public void PauseShowsAndHides()
        {
            Type("PauseMenu.TogglePanel true");
            Assert.Contains("PauseMenu: pausemenu", Look());
            Type("PauseMenu.TogglePanel false");
            Assert.DoesNotContain("PauseMenu", Look());
        }
    }
}
