// The Menu scene and the return to the splash, played through the Player's commands.
using System.IO;
using System.Linq;
using EngineHost;
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test drives a fresh game through Player commands and asserts on the printed "show"
    /// lines, on GeneralSettings, Variables and PlayerPrefs values, or on scene objects found by
    /// name. GeneralSettings fields are often set directly and then reloaded through Back.
    /// </summary>
    public class MenuTests
    {
        /// <summary>A later start (the tutorial played at the first): the logo once the cross promotion's check, which
        /// waits up to 4 s for the network, is over.</summary>
        static Play Started(bool offline = false)
        {
            // The first play only creates the data folder. The keys set next are read by the
            // restart, which reuses that folder, so the game starts as a later start with the
            // tutorial done.
            var p = new Play(offline);
            PlayerPrefs.SetInt("isTutorial", 1);
            PlayerPrefs.SetInt("numberOfAppStarts", 1);
            p = p.Restart(offline);
            // Seven seconds cover the splash and the cross promotion's network check, which can
            // take up to 4 s, so the menu is settled before a test's first command.
            p.Do("wait 7");
            return p;
        }

        /// <summary>
        /// Back reloads the Menu scene. Tests use it after writing GeneralSettings fields by hand,
        /// so the menu rebuilds itself from those fields.
        /// </summary>
        const string Worlds = "call MenuController.LogoHolderStartBtn", Back = "call MenuManager.LoadScene Menu";
        /// <summary>
        /// Each part must be a substring of the output. With no parts, nothing is asserted.
        /// </summary>
        static void Has(string o, params string[] parts) { foreach (var s in parts) Assert.Contains(s, o); }
        static MenuController Mc => UnityEngine.Object.FindObjectOfType<MenuController>();
        static GameObject Find(string name) => GameObject.Find(name);
        static void On(string name) => Assert.NotNull(Find(name));
        static void Off(string name) => Assert.Null(Find(name));
        static string C(string method) => "call MenuController." + method;
        static string Text(string name) => Find(name).GetComponent<Text>().text;
        /// <summary>
        /// The level counts as centered when its x equals the Center marker's x, rounded to one
        /// decimal place.
        /// </summary>
        static void Centered(string level) => Assert.Equal(Find("Center").transform.position.x, Find(level).transform.position.x, 1);

        [Fact]
        public void APauseAfterTheMenuReturnsToTheSplash()
        {
            var p = new Play();
            // A pause and resume after the splash has handed over to the menu sends the game back
            // to the splash. Three more seconds bring it back to the logo.
            Assert.Contains("scene: Splash", p.Do("wait 3", "pause", "resume", "wait 1", "show"));
            Assert.Contains("menu: LogoHolder", p.Do("wait 3", "show"));
        }

        [Fact]
        public void LogoStartButtonOpensTheTutorialFirstThenTheWorlds()
        {
            var p = new Play();
            // On a first start the tutorial flag is not set, so the start button goes to the
            // Loading scene and shows no interstitial.
            var o = p.Do("wait 3", Worlds, "show");
            Assert.Contains("scene: Loading", o);
            Assert.DoesNotContain("start interstitial", o);

            // Once the tutorial is done, the same button shows the start interstitial and opens
            // the world menu in place of the logo.
            o = Started().Do(Worlds, "wait 1", "show");
            Has(o, "[Ads] show start interstitial", "menu: WorldMenu");
            Off("LogoHolder");
        }

        [Fact]
        public void WorldMenuShowsStarsAndLocks()
        {
            // A new save has 0 of 50 stars in the first world. The next world asks for 40 stars,
            // and the worlds after it only say Locked.
            Has(Started().Do(Worlds, "wait 1", "show"), "WorldStars: 0/50", "WorldLockText: Collect 40 stars to unlock",
                "WorldLockText: Locked");
            Off("PlayWorld2");
        }

        [Fact]
        public void FortyStarsInAWorldTellTheNewsAndUnlockTheNextWorld()
        {
            var p = Started();
            // Unlocking through level index 9 reaches the 40-star mark, so the news frame appears.
            Assert.Contains("FrameText: Well done! You collected 40 stars and unlocked a new world!",
                p.Do("call GeneralSettings.UnlockLevel 9", "wait 3", "show"));
            // NextStep leads to the world menu with the full 50 stars. It saves the world2Unlocked
            // key and shows the second world's play button, while the third world stays locked.
            Has(p.Do("tap NextStep", "wait 3", "show"), "menu: WorldMenu", "WorldStars: 50/50");
            Assert.Equal(1, PlayerPrefs.GetInt("world2Unlocked"));
            On("PlayWorld2");
            Off("PlayWorld3");
        }

        [Fact]
        public void LevelMenuUnlocksTheNextLevelAtThreeStars()
        {
            var p = Started();
            // World index 0 opens LevelMenu1 with 0 of 5 stars on the first level. It also shows
            // three stars still needed to unlock level 2.
            Has(p.Do(C("LoadWorld 0"), "wait 1", "show"), "menu: LevelMenu1", "LevelStars: 0/5",
                "PointsToNextStar: Points to next star: 40,000", "LockText: 3 more stars to unlock");
            Off("PlayLevel2");

            // Both fields are set before Back reloads the menu, so the level menu reads them at
            // its rebuild.
            GeneralSettings.isGameRated = 0;
            GeneralSettings.starsWonInLevel[0] = 3;
            // Three stars in level index 0 meet the unlock rule. The reloaded menu saves
            // unlockedLevel2, shows its play button and centers on the newly opened level.
            Has(p.Do(Back, "wait 2.5", "show"), "[Ads] analytics event 1", "LevelStars: 3/5");
            Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevel2"));
            On("PlayLevel2");
            Centered("Level2");
            // The first level's big-star holder has one child per star, and exactly the three
            // earned ones are active.
            Assert.Equal(3, Mc.worlds[0].mainMenuLevelBigStars[0].transform.Cast<Transform>().Count(s => s.gameObject.activeSelf));
        }

        [Fact]
        public void LevelTextsWrittenAfterThePageOpensAreShown()
        {
            var p = Started();
            p.Do("call GeneralSettings.UnlockLevel 12", "wait 1");
            // The restart opens the second world two seconds after the world menu. The level texts
            // written by then must still reach the page.
            Assert.Contains("PointsToNextStar: You won all the stars!", p.Restart().Do("wait 7", Worlds, "wait 3", C("LoadWorld 1"), "wait 2", "show"));
        }

        [Fact]
        public void TheCharacterCountsTheStarsStillNeededAtTheWorldsLastLevels()
        {
            var p = Started();
            // Eight levels with three stars each give 24 stars in the first world.
            for (int i = 0; i < 8; i++) { GeneralSettings.starsWonInLevel[i] = 3; Variables.isLevelUnlocked[i] = 1; }
            GeneralSettings.numberOfUnlockedLevelsInWorld[0] = 8;
            GeneralSettings.currentLevel = 7;
            // With 24 stars against the 40 needed, 40 − 24 = 16 stars are still needed.
            Has(p.Do(Back, "wait 4", "show"), "menu: CharacterMenu", "FrameText: Collect 16 more stars in this world");
            // A ninth three-star level brings the total to 27, so 40 − 27 = 13 are still needed.
            GeneralSettings.starsWonInLevel[8] = 3;
            GeneralSettings.currentLevel = 8;
            Has(p.Do(Back, "wait 4", "show"), "menu: CharacterMenu", "FrameText: Collect 13 more stars in this world");
        }

        [Fact]
        public void TwoStarsAskForOneMoreStar()
        {
            var p = Started();
            GeneralSettings.starsWonInLevel[0] = 2;
            // Two stars leave one short of the three needed. The singular "star" is used, and
            // level 2 stays locked.
            Assert.Contains("LockText: 1 more star to unlock", p.Do(Back, "wait 1", "show"));
            Assert.Equal(0, PlayerPrefs.GetInt("unlockedLevel2"));
        }

        [Fact]
        public void LoadLevelGoesToLoading()
        {
            // The level index is stored in currentLevel before the Loading scene takes over.
            Assert.Contains("scene: Loading", Started().Do(C("LoadLevel 3"), "show"));
            Assert.Equal(3, GeneralSettings.currentLevel);
        }

        [Fact]
        public void LanguageTranslatesTheMenuAndIsKept()
        {
            var p = Started();
            // The language is set from the logo, then the world menu is opened, so its labels come
            // up already translated.
            Has(p.Do(C("SetLanguageInMenu _fr"), Worlds, "wait 1", "show"), "WorldLabel: Monde 1", "PlayText: Jouer");
            // The choice is saved under choosenLanguage, so the restart shows the logo's start
            // text in French.
            Assert.Equal("_fr", PlayerPrefs.GetString("choosenLanguage"));
            Assert.Contains("StartButtonText: Commencer", p.Restart().Do("wait 3", "show"));
        }

        [Fact]
        public void ArabicIsReshapedRightToLeftAndThaiSwapsTheFonts()
        {
            var p = Started();
            p.Do(C("SetLanguageInMenu _ar"), Worlds, "wait 1");
            var label = Text("WorldLabel");
            // The right-to-left label puts the world number first, followed by a space.
            Assert.StartsWith("1 ", label);
            // Every character after the number lies in the Arabic Presentation Forms-B block,
            // which shows the text was reshaped.
            Assert.All(label.Substring(2), c => Assert.InRange(c, '\uFE70', '\uFEFF'));

            p = p.Restart();
            p.Do("wait 7", Worlds, "wait 1");
            // The saved Arabic setting is applied after the restart too, so the call-to-action
            // text is reshaped once its spaces are removed.
            Assert.All(Text("CallToActionText").Replace(" ", ""), c => Assert.InRange(c, '\uFE70', '\uFEFF'));

            // Switching to Thai from the language list of the settings menu changes the font of
            // that language's own entry.
            p.Do(C("SettingsFromWorldsOrLevels"), "wait 1", "tap LanguageButton", "wait 1", C("SetLanguageInMenu _th"));
            var thai = Find("Language_th").GetComponentInChildren<Text>();
            Assert.Equal("ไทย", thai.text);
            // The entry must use the very font object at index 0 of the Player build's Thai fonts,
            // not just an equal one.
            Assert.Same(Player.Build.ThaiFonts[0], thai.font);
        }

        [Fact]
        public void SettingsTogglesAreSavedAndBackReturnsWhereTheyCameFrom()
        {
            var p = Started();
            Has(p.Do(Worlds, "wait 1", C("SettingsFromWorldsOrLevels"), "wait 1",
                "tap MusicButton", "tap SoundButton", "tap NotificationsButton", "show"), "menu: SettingsMenu",
                    "[Ads] notifications off", "NotificationsButtonText: Notifications: OFF");
            // Both keys default to 1 here, so the sum is 0 only if both switches were saved as
            // off.
            Assert.Equal(0, PlayerPrefs.GetInt("musicOnOff", 1) + PlayerPrefs.GetInt("soundOnOff", 1));
            // SettingsBack returns to the world menu the settings were opened from and shows the
            // coins panel again.
            Assert.Contains("menu: WorldMenu", p.Do("tap SettingsBack", "wait 1", "show"));
            On("SettingsCoinsSub");

            // After the restart the saved music setting still shows the off sprite.
            p.Restart().Do("wait 3", Worlds, C("SettingsFromWorldsOrLevels"), "wait 1");
            Assert.Equal("ButtonOff", Find("MusicButton").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void EachSocialButtonGivesAHundredCoinsOnce()
        {
            var p = Started();
            // The first button hides after its reward, so the second tap on it fails to find an
            // active object.
            Has(p.Do(Worlds, "wait 1", "tap FacebookButton", "tap FacebookButton", "tap TwitterButton", "tap InstagramButton"),
                "[OpenURL] https://www.facebook.example/ExampleGames", "error: no active object FacebookButton", "[OpenURL] https://twitter.example/ExampleGames");
            // 250 starting coins plus three social rewards of 100 give 550.
            Assert.Equal(550, GeneralSettings.coins);
            p.Restart().Do("wait 3", Worlds);
            // The rewards and the hidden row are kept across a restart, so nothing is paid twice.
            Assert.Equal(550, GeneralSettings.coins);
            Off("FacebookRow");
        }

        [Fact]
        public void RateUsIsAskedByItsRulesUntilRated()
        {
            var p = Started();
            // One game in the session is enough for Back to open the rate menu.
            GeneralSettings.gamesInSession = 1;
            Assert.Contains("menu: RateUsMenu", p.Do(Back, "wait 1", "show"));
            // RemindLater goes on to the level menu, but the next Back asks again.
            Assert.Contains("menu: LevelMenu1", p.Do("tap RemindLaterButton", "wait 1", "show"));
            Assert.Contains("menu: RateUsMenu", p.Do(Back, "wait 1", "show"));
            // Rating opens the store page and returns to the level menu.
            Has(p.Do("tap RateButton", "wait 1.5", "show"),
                "[OpenURL] https://play.google.com/store/apps/details?id=com.example.hiddenobjects", "menu: LevelMenu1");
            // remindMeLater defaults to 1 here, so 0 proves it was saved. After that, Back no
            // longer asks.
            Assert.Equal(0, PlayerPrefs.GetInt("remindMeLater", 1));
            Assert.Contains("menu: LevelMenu1", p.Do(Back, "wait 1", "show"));
        }

        [Fact]
        public void EscapeOnTheWorldsAsksToQuitOverTheCrossPromotion()
        {
            var p = Started();
            // Escape on the world menu shows the quit question together with the cross promotion
            // menu, and QuitYes quits.
            Assert.Contains("FrameText: Leaving already? Try our similar games! Do you want to quit?", p.Do(Worlds, "wait 1",
                "key Escape", "wait 2", "show"));
            On("CrossPromoMenu");
            Assert.Contains("[Quit]", p.Do("tap QuitYes"));
        }

        [Fact]
        public void CrossPromotionIsDownloadedCachedAndShownInTheChosenLanguage()
        {
            // Games listed as installed are not promoted. The set is static and shared, so the
            // finally block empties it for later tests.
            AndroidNativeFunctions.InstalledApps.Add("com.example.ho.amberfall");
            try
            {
                var p = Started();
                p.Do(C("SetLanguageInMenu _fr"));
                p = p.Restart();
                p.Do("wait 7");
                // After the restart with French saved, the start promotion shows the translated
                // title and the matching image.
                Assert.Equal("Objets cachés: Brightmoor", Text("CrossPromoGameName"));
                Assert.Equal("brightmoor", Mc.startCrossPromo.crossPromoGameImage.texture.name);
                var names = Mc.exitCrossPromo.crossPromoGameNames.Select(n => n.text).ToList();
                Assert.All(names, n => Assert.StartsWith("Objets cachés: ", n));
                // The exit promotion fills ten slots with distinct French titles and leaves out
                // the installed game.
                Assert.Equal(10, names.Distinct().Count());
                Assert.DoesNotContain("Objets cachés: Amberfall", names);
                // Start and exit links carry different campaign values in their referrer
                // parameter.
                Has(p.Do(C("StartCrossPromoOpenLink"), C("OpenLink 0")),
                    "[OpenURL] market://details?id=com.example.ho.brightmoor&referrer=utm_source%3DFairyTaleStories%26utm_campaign%3DStartCP", "%26utm_campaign%3DExitCP");
            }
            finally { AndroidNativeFunctions.InstalledApps.Clear(); }
        }

        [Fact]
        public void FewerGamesToPromoteThanExitSlotsFillTheSlotsTheyHave()
        {
            // With three games installed, fewer games are left than exit slots.
            AndroidNativeFunctions.InstalledApps.UnionWith(new[] { "com.example.ho.amberfall", "com.example.ho.cinderwick", "com.example.ho.dunmere" });
            try
            {
                var p = Started();
                // The start-up output is included so an exception thrown at start also fails the
                // test.
                var o = p.Output + p.Do(Worlds, "wait 1", "key Escape", "wait 2", "tap CrossPromoGame9", "tap CrossPromoGame10");
                Assert.DoesNotContain("Exception", o);
                // Of the two last slots, exactly one opens a link. The empty slot does nothing and
                // throws nothing.
                Assert.Single(o.Split('\n'), l => l.Contains("%26utm_campaign%3DExitCP"));
            }
            finally { AndroidNativeFunctions.InstalledApps.Clear(); }
        }

        [Fact]
        public void OfflineHidesTheCrossPromotion()
        {
            // Offline, the promotion is hidden and its title is left empty.
            var p = Started(offline: true);
            Assert.False(Variables.isCrossPromoVisible);
            Assert.Equal("", Text("CrossPromoGameName"));
            // Escape asks only whether to keep playing, without the cross promotion menu.
            Assert.Contains("FrameText: Do you want to keep playing?", p.Do(Worlds, "wait 1", "key Escape", "wait 1.5", "show"));
            Off("CrossPromoMenu");
            // QuitYes keeps the game on the world menu and does not quit. QuitNo on the next
            // prompt quits.
            var o = p.Do("tap QuitYes", "wait 1", "show");
            Assert.Contains("menu: WorldMenu", o);
            Assert.DoesNotContain("[Quit]", o);
            Assert.Contains("[Quit]", p.Do("key Escape", "wait 2", "tap QuitNo"));
        }

        [Fact]
        public void NativeCardsPromoteAnotherGame()
        {
            var o = Started().Do(Worlds, "wait 1", "tap CallToAction");
            // The cover sprite's last digit picks the card, so a name ending in '3' gives index 2.
            int i = Find("Cover").GetComponent<Image>().sprite.name.Last() - '1';
            Assert.Equal(new[] { LanguageManager.CrossPromoGameOne, LanguageManager.CrossPromoGameTwo, LanguageManager.CrossPromoGameThree,
                LanguageManager.CrossPromoGameFour }[i], Text("Title"));
            var package = new[] { GeneralSettings.gameOneNativeInfo, GeneralSettings.gameTwoNativeInfo, GeneralSettings.gameThreeNativeInfo,
                GeneralSettings.gameFourNativeInfo }[i];
            Assert.Contains("[OpenURL] market://details?id=" + package + "&referrer=utm_source%3DFairyTaleStories%26utm_campaign%3DNativeCP", o);
            // The title's letters and digits, in lower case, must appear in the package name the
            // link opens.
            Assert.Contains(new string(Text("Title").Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant(), package.ToLowerInvariant());
        }

        [Fact]
        public void NativeCardsSpeakTheLanguageChosenBeforeTheyShow()
        {
            // The language is chosen before the cards show, so their title and button text come
            // from LanguageManager's current strings.
            Started().Do(C("SetLanguageInMenu _fr"), Worlds, "wait 1");
            Assert.Contains(Text("Title"), new[] { LanguageManager.CrossPromoGameOne, LanguageManager.CrossPromoGameTwo,
                LanguageManager.CrossPromoGameThree, LanguageManager.CrossPromoGameFour });
            Assert.Equal(LanguageManager.playNow, Text("CallToActionText"));
        }

        [Fact]
        public void InAppMenuGoesBackAndAVideoGivesAHundredCoins()
        {
            var p = Started();
            p.Do(Worlds, "wait 1");
            // The coins button opens the in-app menu, and InAppBack returns to the world menu.
            Assert.Contains("menu: InAppMenu", p.Do(C("VideoForCoinsBtn"), "wait 1", "show"));
            Assert.Contains("menu: WorldMenu", p.Do("tap InAppBack", "wait 1", "show"));
            Has(p.Do(C("VideoForCoinsBtn"), "wait 1", "tap WatchVideoButton", "wait 1", "tap VideoYes", "show"),
                "[Ads] show rewarded video", "[Android] currentActivity.SendVideoEvent(True)");
            Assert.Equal("+100", Find("Coins Win").GetComponentInChildren<Text>().text);
            // 250 starting coins plus the 100 from the video give 350, which is saved to
            // PlayerPrefs.
            Assert.Equal(350, PlayerPrefs.GetInt("coins"));
        }

        [Fact]
        public void WiFiMenuTurnsWiFiOnAndGoesBack()
        {
            var p = Started(offline: true);
            // Offline, the Wi-Fi icon is shown on the world menu. Its menu hides the coins panel
            // until it is left.
            Assert.Contains("menu: TurnWiFiOnMenu", p.Do(Worlds, "wait 1", "tap WifiIcon", "wait 1", "show"));
            Off("SettingsCoinsSub");
            Has(p.Do("tap TurnWiFiOn", "wait 1", "show"), "[Android] currentActivity.TurnOnWiFi()", "menu: WorldMenu");
            On("SettingsCoinsSub");
        }

        [Fact]
        public void SettingsClearTheCacheAndReplayTheTutorial()
        {
            var p = Started();
            var bundles = Path.Combine(Application.temporaryCachePath, "Bundles");
            // The start-up downloads have left files in the bundle cache, which clearing must
            // empty.
            Assert.NotEmpty(Directory.GetFiles(bundles));
            Assert.Contains("[Caching] cache cleared", p.Do(Worlds, C("SettingsFromWorldsOrLevels"), "wait 1", "tap ClearCacheButton"));
            Assert.Empty(Directory.GetFiles(bundles));
            // The tutorial button loads the Tutorial scene and resets isTutorial to 0.
            Assert.Contains("scene: Tutorial", p.Do("tap TutorialButton", "show"));
            Assert.Equal(0, GeneralSettings.isTutorial);
        }

        [Fact]
        public void TheEndOfTheGameSuggestsOtherGames()
        {
            var p = Started();
            // Unlocking everything ends the game. The closing frame opens the cross promotion, and
            // its back button returns to the first level menu.
            Assert.Contains("FrameText: Congratulations", p.Do("call GeneralSettings.UnlockAll", "wait 0.6", "show"));
            Assert.True(Variables.sugestOtherGames);
            On("CrossPromoMenu");
            p.Do("tap BackButton");
            Off("CrossPromoMenu");
            On("LevelMenu1");
        }

        [Fact]
        public void LevelPagesSnapToSwipesAndTheArrowGoesBackToTheUnlockedLevel()
        {
            var p = Started();
            p.Do(C("LoadWorld 0"), "wait 1");
            void Swipe(float dx) => p.Do($"drag LevelsScroll {dx} 0", "wait 1.5");
            // A 12-unit drag moves one page. The later 4-unit drag is too short, so the page snaps
            // back.
            Swipe(-12);
            Centered("Level2");
            Swipe(-4);
            Centered("Level2");
            Swipe(-12);
            Swipe(-12);
            // Two more full swipes stop at Level3, and the tenth level page stays inactive.
            Centered("Level3");
            Assert.False(Mc.worlds[0].levels[9].activeSelf);
            On("LeftArrow");
            // The arrow shows only away from the target page. Tapping it goes back to Level1 and
            // hides it.
            p.Do("tap LeftArrow", "wait 1.5");
            Centered("Level1");
            Off("LeftArrow");
        }

        [Fact]
        public void NextAndPreviousScreenStepOnePageFromTheFirst()
        {
            var p = Started();
            // NextScreen and PreviousScreen each move one page from where the page stands.
            p.Do(C("LoadWorld 0"), "wait 1", "call HorizontalScrollSnap.NextScreen", "wait 1.5");
            Centered("Level2");
            p.Do("call HorizontalScrollSnap.PreviousScreen", "wait 1.5");
            Centered("Level1");
        }

        [Fact]
        public void TheArrowGoesToTheLastUnlockedLevelOfItsOwnWorld()
        {
            var p = Started();
            p.Do("call GeneralSettings.UnlockLevel 12", "wait 7", Worlds, "wait 1", C("LoadWorld 1"), "wait 1");
            // Five full swipes move past the second world's unlocked pages before the arrow is
            // tapped.
            for (int i = 0; i < 5; i++) p.Do("drag LevelsScroll -12 0", "wait 1.5");
            p.Do("tap LeftArrow", "wait 1.5");
            Centered("Level4"); // levels 11 to 13 unlocked, and 14 by the stars of 13
        }
    }
}
