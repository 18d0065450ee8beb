// The "Loading" and "Level" scenes and the SceneHolderN prefabs served as asset bundles.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static void Loading()
        {
            // The Loading scene is a canvas, a LoadingController, an event system, a fade, a
            // progress fill and text, and four message panels.
            var canvas = Ui("Canvas", null, true, 1080, 1920).transform;
            canvas.gameObject.Add<Canvas>();
            // The controller is created before its UI and then linked to the parts built below.
            var loading = Go("LoadingController").Add<LoadingController>();
            Go("EventSystem").Add<EventSystem>();
            var fade = Ui("Fade", Ui("FadeHolder", canvas).transform);
            fade.Add<FadeAnimEvent>();
            // After the FadeIn trigger, DisableFadeTransitionHolder fires 1 s later. The animator
            // is also kept as the controller's fadeAnim.
            loading.fadeAnim = fade.Animator("trigger:FadeIn@1=DisableFadeTransitionHolder");
            loading.loadingFill = Image("LoadingFill", canvas);
            // The fill starts empty.
            loading.loadingFill.fillAmount = 0;
            loading.loadingText = TextX("LoadingText", canvas);
            (loading.regularObjects, loading.regularText1, loading.regularText2) = Panel("Regular", canvas);
            (loading.timeAttackObjects, loading.timeAttackText1, loading.timeAttackText2) = Panel("TimeAttack", canvas);
            (loading.turnOnNetTextObjects, loading.turnOnNetText1, loading.turnOnNetText2) = Panel("TurnOnNet", canvas);
            (loading.errorWhileDownloadingTextObjects, loading.errorText1, loading.errorText2) = Panel("ErrorWhileDownloading", canvas);
            // Only the "turn on net" and "download error" panels get a back button. Both buttons
            // are named "BackButton", and only the one under the active panel can be tapped by
            // name.
            foreach (var panel in new[] { loading.turnOnNetTextObjects, loading.errorWhileDownloadingTextObjects })
                Button("BackButton", panel.transform, loading.LoadBackToMenu);
        }

        /// <summary>
        /// An inactive panel with two texts named after it, for example "RegularText1" and
        /// "RegularText2".
        /// </summary>
        static (GameObject, TextExtender, TextExtender) Panel(string name, Transform parent)
        {
            var g = Ui(name, parent, false);
            return (g, TextX(name + "Text1", g.transform), TextX(name + "Text2", g.transform));
        }

        static void Level()
        {
            // The Level camera's orthographic size is 5.1.
            var camera = MainCamera(5.1f);
            // The controller comes first, so the menus, items and scripts built below can be
            // linked to it.
            var gc = Go("GameController").Add<GameControllerBaseClass>();
            var texts = Go("LevelsMenuTexts").Add<LevelsMenuTexts>();
            Go("EventSystem").Add<EventSystem>();
            var canvas = Ui("Canvas", null, true, 1080, 1920);
            canvas.tag = "Canvas";
            canvas.Add<Canvas>();
            var manager = canvas.Add<MenuManager>();
            var c = canvas.transform; // children 0 to 12 as GameControllerBaseClass.Reset reads them
            // The order of creation fixes the canvas child indexes: Background 0, Frame 1,
            // GameplayMenu 2, HighScoreMenu 3, PauseMenu 4, PenaltyPauseMenu 5, HolderReady 6,
            // InAppMenu 7, VideoForCoinsMenu 8, WrongAnswers 9, Bingo 10, Hint 11 and
            // CharacterMenu 12. Moving or adding a child shifts these.
            Image("Background", c);
            Image("Frame", c);

            var play = MenuUi("GameplayMenu", c, false);
            var items = ItemHolders(play.transform);
            gc.items = new Items { item1AnimHolder = items[0], item2AnimHolder = items[1], item3AnimHolder = items[2] };
            Button("PauseButton", play.transform, gc.PauseGame);
            var hintButton = Button("HintButton", play.transform, gc.Hint);
            // HintPulse sits under the hint button with its own Animation.
            Ui("HintPulse", hintButton.transform).Add<Animation>();
            var combo = Ui("Combo", play.transform).transform;
            Image("ComboFrame", combo);
            gc.combos = new Combos { comboFull = Image("ComboFull", combo) };
            var lostCoins = Ui("LostCoinsAnimation", Ui("LostCoins", play.transform).transform);
            // In the LoseCoins state, PlayEmptyState fires after 1 s. The same Animator becomes
            // Hint.lostCoinsAnimator below.
            lostCoins.Add<BuyCoinsAnimEvent>().buyCoinsAnimator = lostCoins.Animator("LoseCoins@1=PlayEmptyState");
            // The timer text starts at "00:00".
            gc.timeText = TextX("TimeText", play.transform, "00:00");

            var hs = HighScore(c, texts);
            var pause = PauseUi(c, texts, gc.ResumeGame);

            var penalty = MenuUi("PenaltyPauseMenu", c, false);
            var penaltyMenu = penalty.Add<PenaltyPauseMenu>();
            texts.penaltyPauseTitle = TextX("PenaltyPauseTitle", penalty.transform);
            penaltyMenu.numbers = Ui("Numbers", penalty.transform);
            // The penalty countdown text starts at "5".
            penaltyMenu.timeForPenaltyText = Label("PenaltyTimeText", penaltyMenu.numbers.transform, "5");
            // Both the penalty's continue button and the pause menu's resume button call
            // ResumeGame.
            penaltyMenu.penaltyContinueButton = Button("PenaltyContinueButton", penalty.transform, gc.ResumeGame, false).gameObject;
            texts.penaltyContinue = TextX("PenaltyContinueText", penaltyMenu.penaltyContinueButton.transform);

            var ready = MenuUi("HolderReady", c, false);
            ready.GetComponent<Animator>().SetBool("IsOpen", true); // its controller's default: open until ReadyGo's Hide
            var readyGo = Ui("ReadyGo", ready.transform);
            // ReadyGo plays its start sound 0.1 s after it is enabled and fires Hide at 1.5 s.
            readyGo.Animator("enable@0.1=StartAnimationSound", "enable@1.5=Hide");
            readyGo.Add<StartMenuAnimEvent>();
            texts.ready = TextX("ReadyText", readyGo.transform);
            texts.go = TextX("GoText", readyGo.transform);

            var inApp = MenuUi("InAppMenu", c, false);
            var video = MenuUi("VideoForCoinsMenu", c, false);
            texts.videoTitle = TextX("VideoTitle", video.transform);
            var yes = Button("VideoYesButton", video.transform);
            // These listeners are bound by method name with a bool argument: true for yes, false
            // for no.
            yes.onClick.AddPersistentListener(gc, "ShowVideo", true);
            texts.videoYes = TextX("VideoYesText", yes.transform);
            var no = Button("VideoNoButton", video.transform);
            no.onClick.AddPersistentListener(gc, "ShowVideo", false);
            texts.videoNo = TextX("VideoNoText", no.transform);

            // The wrong-answer pool holds 5 markers.
            WrongAnswerPool(Ui("WrongAnswers", c)).pooledAmount = 5;

            var bingo = Ui("Bingo", c);
            var bingoAnimation = Ui("BingoAnimation", bingo.transform);
            // This animator has no clip events.
            bingoAnimation.Animator();
            for (int i = 0; i < 6; i++) Image("BingoPart" + i, bingoAnimation.transform);
            Label("BingoMultiplierText", bingoAnimation.transform);
            gc.bingos = new Bingo { bingo = bingo };

            // HintUi is called inside this initializer, which makes the Hint canvas child 11,
            // ahead of CharacterMenu.
            gc.hints = new Hint { btnHint = hintButton, hint = HintUi(c), lostCoinsAnimator = lostCoins.GetComponent<Animator>() };

            var character = MenuUi("CharacterMenu", c, true, "Start"); // closed: Start again, past the sentences, opens HolderReady
            var characterController = character.Add<LevelCharacterController>();
            Image("CharacterBackground", character.transform);
            Image("Character", character.transform);
            var frame = Button("CharacterFrame", character.transform, characterController.Next).transform;
            characterController.frameText = TextX("FrameText", frame);
            // Each text starts hidden. It is stored both on the menu texts, as text, and on the
            // character controller, as its object.
            characterController.tapToContinueText = (texts.tapToContinueText = TextX("TapToContinueText", frame, "Tap to continue", false)).gameObject;
            characterController.skipText = (texts.skipText = TextX("SkipText", frame, "Tap to skip", false)).gameObject;
            characterController.holdReady = ready;
            characterController.menuManager = manager;
            // The character menu is the one menu built active, and it starts as the current menu.
            manager.CurrentMenu = character.GetComponent<Menu>();

            gc.menuManager = manager;
            // CameraZoom goes on the Level camera.
            gc.scripts = new Scripts { highScoreScript = hs, penaltyPauseMenuScript = penaltyMenu, cameraZoomScript = camera.Add<CameraZoom>() };
            gc.menus = new Menus { gamePlay = play, highScore = hs.gameObject, pause = pause, penaltyPause = penalty, holdReady = ready, videoForCoins = video, inApp = inApp, character = character };
        }

        /// <summary>The hidden objects of every scene holder: object names, their keys (lower case) and words.</summary>
        static readonly string[] Words = { "Apple", "Bell", "Book", "Candle", "Clock", "Cup", "Feather", "Hat", "Key", "Lamp", "Ring", "Shoe" };

        /// <summary>
        /// Registers one bundle for each pair of levels, numbered from 1 to numberOfLevels / 2.
        /// </summary>
        static void RegisterSceneHolders()
        {
            for (int n = 1; n <= GeneralSettings.numberOfLevels / 2; n++)
            {
                // The loop variable is copied because a C# for variable is shared by every
                // iteration, and each lambda has to build its own holder number.
                int number = n;
                // The key is "SceneHolderN.unity3d", and the holder is built only when the bundle
                // is asked for.
                AssetBundle.Registered["SceneHolder" + n + ".unity3d"] = () => SceneHolder(number);
            }
        }

        /// <summary>Child 0 the background, child 1 / child 0 the game with its hidden objects on a 3 x 4 grid.</summary>
        static GameObject SceneHolder(int number)
        {
            var holder = Go("SceneHolder" + number);
            var background = Go("Background", holder.transform);
            background.Add<BoxCollider2D>();
            var water = Go("Water", background.transform);
            water.Add<MeshRenderer>();
            // The water's horizontal wave speed is 0.25.
            water.Add<Water2DScript>().WaveSpeedX = 0.25f;
            var leaves = Go("Leaves", background.transform);
            leaves.Add<ParticleSystem>();
            leaves.Add<LeavesParticlesController>();
            var foreground = Go("Foreground", background.transform);
            foreground.Add<MeshRenderer>();
            foreground.Add<MeshRendererOrderInLayer>();
            // The game sits at SceneHolderN/LevelN/LevelNGame, which is child 1 / child 0 of the
            // holder.
            var game = Go("Level" + number + "Game", Go("Level" + number, holder.transform).transform);
            game.Add<LevelXGameXBaseClass>();
            var hiddenObjects = Go("HiddenObjects", game.transform);
            hiddenObjects.tag = "HiddenObjects";
            // The importer lists the twelve hidden objects in the order of Words.
            holder.Add<BundleImporter>().hiddenObjectsInThisGame = Words.Select((word, i) =>
            {
                var o = Go(word, hiddenObjects.transform);
                // Three columns 1.8 apart and four rows 2.4 apart, centred on the origin. For
                // example, "Key" (i = 8) gives x = 1.8 · (2 − 1) = 1.8 and y = 1.2 · (2·2 − 3) =
                // 1.2.
                o.transform.localPosition = new Vector3(1.8f * (i % 3 - 1), 1.2f * (2 * (i / 3) - 3), 0);
                o.Add<BoxCollider2D>();
                var hidden = o.Add<HiddenObject>();
                (hidden.hiddenObjectName, hidden.translatedWord) = (word.ToLowerInvariant(), word);
                var animationHolder = Go("AnimationHolder", o.transform);
                animationHolder.Add<Animation>();
                // The pivot sits 0.25 above the object's own origin.
                Go("Pivot", animationHolder.transform).transform.localPosition = new Vector3(0, 0.25f, 0);
                return o;
            }).ToArray();
            return holder;
        }
    }
}
