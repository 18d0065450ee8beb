// The Loading and Level scenes: a level from the menu's LoadLevel to its finish.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Each test starts a fresh Play; the static properties look the scene up again on every use,
    /// so they follow scene changes within a test.
    /// </summary>
    public class LevelTests
    {
        static GameControllerBaseClass Gc => Object.FindObjectOfType<GameControllerBaseClass>();
        static LoadingController Loading => Object.FindObjectOfType<LoadingController>();
        static string Scene => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Throws NullReferenceException when the current scene has no MenuManager.
        /// </summary>
        static string Current => Object.FindObjectOfType<MenuManager>().CurrentMenu.name;
        static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
        /// <summary>
        /// These are the three names on the object list in slot order; after finds, emptied slots
        /// read "", as the finish tests show.
        /// </summary>
        static string[] Listed => new[] { Gc.item1text.text, Gc.item2text.text, Gc.item3text.text };

        /// <summary>
        /// Waits in 0.1 s steps until done holds or `seconds` of game time pass, then asserts done,
        /// so a timeout fails the test instead of letting it go on.
        /// </summary>
        static void Until(Play p, Func<bool> done, float seconds = 10)
        {
            for (var end = Time.time + seconds; Time.time < end && !done();) p.Do("wait 0.1");
            Assert.True(done());
        }

        /// <summary>At the menu past the tutorial, `level` at game `game` (only game 1 has a dialogue).</summary>
        static Play Menu(int level, int game = 1, bool offline = false)
        {
            // Only the download test passes offline, to reach the no-net panel.
            var p = new Play(offline);
            p.Do("wait 3");
            GeneralSettings.isTutorial = 1;
            // Menu defaults to game 1 and Level to game 2, so Level skips the dialogue unless a
            // test asks for game 1.
            GeneralSettings.gameNumberInLevel[level] = game;
            return p;
        }

        /// <summary>Into the level and through ready/go: play has started.</summary>
        static Play Level(int level, int game = 2)
        {
            var p = Menu(level, game);
            p.Do("call MenuController.LoadLevel " + level);
            Until(p, () => Variables.startGame);
            return p;
        }

        [Fact]
        public void LoadLevelGoesThroughLoadingIntoTheLevel()
        {
            var p = Menu(3);
            // After 0.5 s the Loading scene is up; 3 s later the Level scene holds SceneHolder2
            // and level 3 is stored under levelString.
            p.Do("call MenuController.LoadLevel 3", "wait 0.5");
            Assert.Equal("Loading", Scene);
            p.Do("wait 3");
            Assert.Equal("Level", Scene);
            Assert.NotNull(GameObject.Find("SceneHolder2(Clone)"));
            Assert.Equal(3, PlayerPrefs.GetInt(GeneralSettings.levelString));
        }

        [Fact]
        public void LoadingPicksTheTutorialOrTheLevelAndStepsTheBar()
        {
            var p = new Play();
            // Without isTutorial set, LoadLevel 1 leads to the Tutorial scene; the rest of the
            // test sets it and loads Loading directly.
            p.Do("wait 3", "call MenuController.LoadLevel 1", "wait 3");
            Assert.Equal("Tutorial", Scene);

            GeneralSettings.isTutorial = 1;
            p.Do("call UnityEngine.SceneManagement.SceneManager.LoadScene Loading", "wait 1");
            var bar = new List<double>();
            // The fill is sampled every 0.02 s, and rounding plus Distinct keep each step once: it
            // rises by 0.05 to 0.45, jumps to 0.9, then climbs by 0.02.
            for (int i = 0; i < 20; i++, p.Do("wait 0.02")) bar.Add(Math.Round(Loading.loadingFill.fillAmount, 2));
            Assert.Equal(new[] { 0, .05, .1, .15, .2, .25, .3, .35, .4, .45, .9, .92, .94, .96, .98 }, bar.Distinct().Take(15));
            Assert.Equal("Loading... 100%", Loading.loadingText.text);
            // Level 1 loads with the time-attack panel shown and the regular one hidden;
            // TimeAttackCountsDownAndEndsTheLevelAtZero uses the same level.
            Assert.Equal((false, true), (Loading.regularObjects.activeSelf, Loading.timeAttackObjects.activeSelf));
            Assert.Equal(LanguageManager.timeAttackText1, Loading.timeAttackText1.text);
            p.Do("wait 1.6");
            Assert.Equal("Level", Scene);
        }

        [Fact]
        public void LevelStartsWithTheDialogueThenReadyGoThenTheClock()
        {
            var p = Menu(0);
            p.Do("call MenuController.LoadLevel 0");
            Until(p, () => Scene == "Level");
            // The camera zoom's background must be the first child of the spawned holder.
            Assert.Same(GameObject.Find("SceneHolder1(Clone)").transform.GetChild(0).gameObject, Camera.main.GetComponent<CameraZoom>().background);
            p.Do("wait 0.2");
            Assert.Equal("Tap to skip", TextOf("SkipText"));
            // Each sentence takes two Next calls: the first completes a text that was only a
            // strict prefix of it, and the second moves on.
            foreach (var sentence in LanguageManager.LevelsCharacterSentences[0])
            {
                Assert.StartsWith(TextOf("FrameText"), sentence);
                Assert.NotEqual(sentence, TextOf("FrameText"));
                p.Do("call LevelCharacterController.Next");
                Assert.Equal((sentence, "Tap to continue"), (TextOf("FrameText"), TextOf("TapToContinueText")));
                p.Do("call LevelCharacterController.Next");
            }
            // 0.6 s after the last sentence, the ready holder shows and play has not begun; 1.5 s
            // later play starts.
            p.Do("wait 0.6");
            Assert.Equal(("HolderReady", false), (Current, Variables.startGame));
            p.Do("wait 1.5");
            Assert.Equal(("GameplayMenu", true), (Current, Variables.startGame));
            // After 2.1 s the clock reads 00:02, so a non-time-attack clock counts up from zero
            // when play starts.
            p.Do("wait 2.1");
            Assert.Equal("00:02", Gc.timeText.text);
        }

        [Fact]
        public void TheDrawKeepsOutTheObjectsOfTheLevelsEarlierGames()
        {
            var p = Menu(4);
            GeneralSettings.currentLevel = 4;
            // These eight keys stand in for the objects of the level's earlier games.
            var earlier = new[] { "apple", "bell", "book", "candle", "clock", "cup", "feather", "hat" };
            GeneralSettings.keysToRepeat.Clear();
            GeneralSettings.keysToRepeat.AddRange(earlier);
            p.Do("call MenuController.LoadLevel 4", "wait 3.5");
            // The draw adds exactly four keys after the eight, none of them earlier ones.
            Assert.Equal(new[] { "key", "lamp", "ring", "shoe" }, GeneralSettings.keysToRepeat.Skip(8).OrderBy(k => k));
            // Each listed name, lower-cased, must be one of the four new keys.
            Assert.All(Listed, word => Assert.Contains(word.ToLowerInvariant(), GeneralSettings.keysToRepeat.Skip(8)));
        }

        [Fact]
        public void FindingTheListedObjectsScoresWithTheComboAndFinishes()
        {
            var p = Level(4, game: 1);
            var first = Listed;
            // The running sum after each quick find is 10000, 30000 and 60000: the nth find adds n
            // × 10000, and the multiplier reads x3 after three.
            Assert.Equal(new[] { 10000, 30000, 60000 }, first.Select(word => { p.Do("tap " + word); return Gc.pointsSum; }).ToArray());
            Assert.Equal("x3", Gc.bingoMultiplierText.text);
            Assert.False(GameObject.Find(first[0]).GetComponent<Collider2D>().enabled);
            // After three finds the list holds one new name and empty slots.
            var last = Listed.Single(word => word != "");
            Assert.DoesNotContain(last, first);

            // A miss shows one marker and empties the combo bar, so the last find scores at ×1:
            // 60000 + 10000 = 70000, also stored as the level's points.
            p.Do("tap 540 960");
            Assert.Single(GameObject.FindGameObjectsWithTag("WrongAnswer"));
            Assert.Equal(0, Gc.combos.comboFull.fillAmount);
            p.Do("tap " + last, "wait 0.1");
            Assert.Equal(("HighScoreMenu", 70000, 70000), (Current, Gc.pointsSum, GeneralSettings.points[4]));
            Assert.Equal((270, 2), (GeneralSettings.coins, GeneralSettings.gameNumberInLevel[4]));
        }

        [Fact]
        public void TheComboRunsOutAfterThreeSeconds()
        {
            var p = Level(4);
            // More than 3 s between finds ends the combo: 10000 + 10000 = 20000 and no multiplier
            // text.
            p.Do("tap " + Listed[0], "wait 3.1", "tap " + Listed[1]);
            Assert.Equal((20000, ""), (Gc.pointsSum, Gc.bingoMultiplierText.text));
        }

        [Fact]
        public void AHintCostsCoinsShowsAnObjectAndThePulseComesWhenIdle()
        {
            var p = Level(0);
            var hints = Gc.hints;
            // Waits up to 11 s for the idle pulse, the Animation on the hint button's first child.
            Until(p, () => hints.btnHint.transform.GetChild(0).GetComponent<Animation>().isPlaying, 11);
            PlayerPrefs.SetInt("dayInMonth", DateTime.Now.Day);
            PlayerPrefs.SetInt("hints", 9);
            // With 9 hints stored, the tap logs SendHintEvent(10), one above the stored count.
            Assert.Contains("SendHintEvent(10)", p.Do("tap HintButton"));
            var target = Gc.hiddenObjectsInThisGame.First(o => o.GetComponent<Collider2D>().enabled);
            // The hint sits on the AnimationHolder/Pivot of the first object whose collider is
            // still enabled.
            Assert.Equal(target.transform.Find("AnimationHolder/Pivot").position, hints.hint.transform.position);
            Assert.Equal((200, true, false, 0), (GeneralSettings.coins, hints.hint.activeSelf, hints.btnHint.interactable, Gc.numberOfWrongAnswers));
            // 1.6 s later the hint hides and the button works again.
            p.Do("wait 1.6");
            Assert.Equal((false, true), (hints.hint.activeSelf, hints.btnHint.interactable));
        }

        [Fact]
        public void TooFewCoinsForAHintOpenTheInAppMenu()
        {
            var p = Level(4);
            // With 40 coins, a hint cannot be bought: the in-app menu opens, play stops and the
            // coins stay at 40.
            p.Do("call GeneralSettings.SetCoins 40", "tap HintButton");
            Assert.Equal(("InAppMenu", false, 40), (Current, Variables.startGame, GeneralSettings.coins));
            // Escape from the in-app menu opens the video offer, and declining it returns to play.
            p.Do("key Escape");
            Assert.Equal("VideoForCoinsMenu", Current);
            p.Do("tap VideoNoButton");
            Assert.Equal(("GameplayMenu", true), (Current, Variables.startGame));
            // The mm:ss clock text is parsed as 0:mm:ss, so three more seconds of waiting must add
            // exactly 3 s after play resumes.
            var clock = TimeSpan.Parse("0:" + Gc.timeText.text);
            p.Do("wait 3");
            Assert.Equal(clock.Add(TimeSpan.FromSeconds(3)), TimeSpan.Parse("0:" + Gc.timeText.text));
        }

        [Fact]
        public void PauseResumeAndQuitToTheMenu()
        {
            var p = Level(4);
            // Each Escape toggles the pause; 0.6 s after the second one, play runs again.
            p.Do("key Escape");
            Assert.Equal(("PauseMenu", false, true), (Current, Variables.startGame, Variables.pauseOn));
            p.Do("key Escape", "wait 0.6");
            Assert.Equal(("GameplayMenu", true, false), (Current, Variables.startGame, Variables.pauseOn));
            var clock = TimeSpan.Parse("0:" + Gc.timeText.text);
            p.Do("wait 3");
            Assert.Equal(clock.Add(TimeSpan.FromSeconds(3)), TimeSpan.Parse("0:" + Gc.timeText.text));

            // After the pause button and 1.2 s the game object is hidden; Resume brings it back.
            p.Do("tap PauseButton", "wait 1.2");
            Assert.False(Gc.game.activeSelf);
            p.Do("tap ResumeButton", "wait 0.6");
            Assert.Equal((true, true), (Gc.game.activeSelf, Variables.startGame));
            // Quit from the pause menu reaches the Menu scene within 3.5 s.
            p.Do("tap PauseButton", "tap QuitButton", "wait 3.5");
            Assert.Equal("Menu", Scene);
        }

        [Fact]
        public void FiveQuickWrongTapsOpenThePenaltyPause()
        {
            var p = Level(4);
            // Five misses in one Do call, plus 0.05 s, open the penalty pause.
            p.Do(Enumerable.Repeat("tap 540 960", 5).Append("wait 0.05").ToArray());
            Assert.Equal(("PenaltyPauseMenu", true), (Current, Variables.penaltyPauseOn));
            p.Do("wait 2.5");
            Assert.Equal("2", TextOf("PenaltyTimeText"));
            // After the penalty, Continue returns to play with the wrong-answer count back at 0.
            p.Do("wait 2.6", "tap PenaltyContinueButton", "wait 0.6");
            Assert.Equal(("GameplayMenu", true, 0), (Current, Variables.startGame, Gc.numberOfWrongAnswers));
        }

        [Fact]
        public void TheFinishAwardsStarsAndContinueSavesAndReturnsToTheMenu()
        {
            // The state the finish builds on is set next: prior points of 1100000, a star fill of
            // 0.59 and two games this session.
            var p = Level(4, game: 1);
            (GeneralSettings.points[4], GeneralSettings.fillAmountForStarsByLevel[4], GeneralSettings.gamesInSession) = (1100000, 0.59f, 2);
            // Listed is read once, so the loop taps the three listed objects, and the appended ""
            // stands for a fourth tap on the one name then left on the list.
            foreach (var word in Listed.Append(""))
                p.Do("tap " + (word != "" ? word : Listed.Single(w => w != "")));
            var hs = Object.FindObjectOfType<HighScoreMenu>();
            Until(p, () => hs.btnContinue.activeSelf, 12);
            // Four quick finds score 10000 + 20000 + 30000 + 40000 = 100000, which becomes the
            // high score.
            Assert.Equal((true, 100000), (hs.highScoreAnimHolder.activeSelf, GeneralSettings.highScoreInLevel[4]));
            Assert.Equal((3, "3/5"), (GeneralSettings.starsWonInLevel[4], TextOf("NumberOfStarsText")));
            // The "##,#" format puts in group separators from the current culture.
            Assert.Equal(LanguageManager.pointsWon + 100000.ToString("##,#"), hs.pointsWonText.text);
            Assert.StartsWith(LanguageManager.pointsToNextStar, hs.pointsToNextStarFinish.text);

            Assert.Contains("show interstitial", p.Do("tap ContinueButton"));
            // 1100000 + 100000 = 1200000 points are saved, with 3 stars and game 2 next.
            Assert.Equal((3, 1200000, 2), (PlayerPrefs.GetInt("starsWonLevel5"), PlayerPrefs.GetInt("pointsInLevel5"), PlayerPrefs.GetInt("gameNumberInLevel5")));
            Until(p, () => Scene == "Menu", 4);
            // LoadWorld 0 brings the menu's unlock table up to date, and index 5 must then be
            // unlocked.
            p.Do("call MenuController.LoadWorld 0", "wait 1");
            Assert.Equal(1, Variables.isLevelUnlocked[5]);
        }

        [Fact]
        public void PinchZoomsDragPansAndAHintZoomsOutFirst()
        {
            var p = Level(4);
            var camera = Camera.main;
            // Pinch in leaves an orthographic size between 2.5 and 3.
            p.Do("pinch in", "wait 0.1");
            Assert.InRange(camera.orthographicSize, 2.5f, 3f);
            // Two touches move 10 px toward each other for one frame; the size read then must stay
            // the same through the following second.
            Input.SetTouches(new Touch { position = new Vector2(440, 960), deltaPosition = new Vector2(10, 0), phase = TouchPhase.Moved },
                new Touch { position = new Vector2(640, 960), deltaPosition = new Vector2(-10, 0), phase = TouchPhase.Moved });
            EngineHost.Host.Step();
            var held = camera.orthographicSize;
            p.Do("wait 1");
            Input.SetTouches();
            Assert.Equal(held, camera.orthographicSize);
            p.Do("wait 0.1");
            p.Do("drag 300 0");
            var background = Gc.game.transform.GetChild(0).GetComponent<BoxCollider2D>().bounds;
            // Dragging 300 right pans left, but never past the background's left edge plus half
            // the view width, which is size × 1080/1920; at size 2.75 that margin is about 1.55.
            Assert.InRange(camera.transform.position.x, background.min.x + camera.orthographicSize * 1080 / 1920 - 1e-3f, -0.1f);
            // The drag counts as no wrong tap and leaves the view zoomed in.
            Assert.Equal((true, 0), (Variables.isZoomedIn, Gc.numberOfWrongAnswers));
            p.Do("wait 1", "tap HintButton", "wait 0.6");
            // A hint while zoomed in first zooms back out to size 5.1, then shows.
            Assert.Equal(5.1f, camera.orthographicSize, 3);
            Assert.True(Gc.hints.hint.activeSelf);
        }

        [Fact]
        public void TimeAttackCountsDownAndEndsTheLevelAtZero()
        {
            // Level 1's clock starts at 00:30 and must reach the high-score menu within 31 s.
            var p = Level(1);
            Assert.Equal("00:30", Gc.timeText.text);
            Until(p, () => Current == "HighScoreMenu", 31);
            // Running out of time still ends play, awards the coins and moves the level to game 1.
            Assert.Equal((false, 270, 1), (Variables.startGame, GeneralSettings.coins, GeneralSettings.gameNumberInLevel[1]));
        }

        [Fact]
        public void LevelsOverNineDownloadTheirBundleWithProgressAndDropOldOnes()
        {
            var p = Menu(20);
            // A stale Level 6 bundle is put in the cache so the test can check that an old bundle
            // is removed.
            var bundles = Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, "Bundles")).FullName + "/Level ";
            File.WriteAllText(bundles + "6.unity3d", "SceneHolder6");
            p.Do("call MenuController.LoadLevel 20", "wait 1");
            var shown = new List<string>();
            // Twelve samples 0.02 s apart catch the downloading text at 20%.
            for (int i = 0; i < 12; i++, p.Do("wait 0.02")) shown.Add(Loading.loadingText.text);
            Assert.Contains("Downloading... 20%", shown);
            // Level 20's download leaves bundle 11 on disk and the Level 6 file gone.
            Assert.Equal((false, true), (File.Exists(bundles + "6.unity3d"), File.Exists(bundles + "11.unity3d")));
            Until(p, () => Scene == "Level", 4);
            Assert.NotNull(GameObject.Find("SceneHolder11(Clone)"));
        }

        [Fact]
        public void AFailedDownloadShowsTheNoNetOrTheErrorPanel()
        {
            // The offline Play makes the download fail with the no-net panel shown instead of the
            // regular one.
            var p = Menu(10, offline: true);
            p.Do("call MenuController.LoadLevel 10", "wait 3");
            Assert.Equal((true, false), (Loading.turnOnNetTextObjects.activeSelf, Loading.regularObjects.activeSelf));
            p.Do("tap BackButton");
            Until(p, () => Scene == "Menu", 4);

            p = Menu(10);
            // With CdnFolder set to an empty folder, the download finds nothing and the error
            // panel shows while the Loading scene stays up.
            EngineHost.Host.CdnFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "empty-cdn")).FullName;
            p.Do("call MenuController.LoadLevel 10", "wait 3");
            Assert.Equal((true, "Loading"), (Loading.errorWhileDownloadingTextObjects.activeSelf, Scene));
            p.Do("tap BackButton");
            Until(p, () => Scene == "Menu", 4);
        }
    }
}
