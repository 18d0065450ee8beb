// The "Loading" and "Level" scenes and the SceneHolderN prefabs served as asset bundles.
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static void Loading()
        {
            var canvas = Ui("Canvas", null, true, 1080, 1920).transform;
            canvas.gameObject.Add<Canvas>();
            var loading = Go("LoadingController").Add<LoadingController>();
            var fade = Ui("Fade", Ui("FadeHolder", canvas).transform);
            fade.Add<FadeAnimEvent>();
            loading.fadeAnim = fade.Animator("trigger:FadeIn@1=DisableFadeTransitionHolder");
            loading.loadingFill = Image("LoadingFill", canvas);
            loading.loadingFill.fillAmount = 0;
            loading.loadingText = TextX("LoadingText", canvas);
            (loading.regularObjects, loading.regularText1, loading.regularText2) = Panel("Regular", canvas);
            (loading.timeAttackObjects, loading.timeAttackText1, loading.timeAttackText2) = Panel("TimeAttack", canvas);
            (loading.turnOnNetTextObjects, loading.turnOnNetText1, loading.turnOnNetText2) = Panel("TurnOnNet", canvas);
            (loading.errorWhileDownloadingTextObjects, loading.errorText1, loading.errorText2) = Panel("ErrorWhileDownloading", canvas);
        }

        static (GameObject, TextExtender, TextExtender) Panel(string name, Transform parent)
        {
            var g = Ui(name, parent, false);
            return (g, TextX(name + "Text1", g.transform), TextX(name + "Text2", g.transform));
        }

        /// <summary>A menu that closes by its animator: `closed` is the clip event sent when IsOpen turns false.</summary>
        static GameObject MenuUi(string name, Transform parent, bool active, string closed = "ResetObject", params string[] events)
        {
            var g = Ui(name, parent, active, 1080, 1920);
            g.Animator(events.Append("bool:IsOpen!@0.5=" + closed).ToArray());
            g.Add<Menu>();
            return g;
        }

        static void Level()
        {
            var camera = Go("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.Add<Camera>().orthographicSize = 5.1f;
            var gc = Go("GameController").Add<GameControllerBaseClass>();
            var texts = Go("LevelsMenuTexts").Add<LevelsMenuTexts>();
            Go("EventSystem").Add<EventSystem>();
            var canvas = Ui("Canvas", null, true, 1080, 1920);
            canvas.tag = "Canvas";
            canvas.Add<Canvas>();
            var manager = canvas.Add<MenuManager>();
            var c = canvas.transform; // children 0 to 12 as GameControllerBaseClass.Reset reads them
            Image("Background", c);
            Image("Frame", c);

            var play = MenuUi("GameplayMenu", c, false);
            var items = Ui("Items", play.transform).transform;
            GameObject Item(int i)
            {
                var holder = Ui("Item" + i + "AnimHolder", Ui("Item" + i, items).transform);
                holder.Add<Animation>();
                TextX("Item" + i + "Text", Ui("Item" + i + "Frame", holder.transform).transform);
                return holder;
            }
            gc.items = new Items { item1AnimHolder = Item(1), item2AnimHolder = Item(2), item3AnimHolder = Item(3) };
            Button("PauseButton", play.transform, gc.PauseGame);
            var hintButton = Button("HintButton", play.transform, gc.Hint);
            Ui("HintPulse", hintButton.transform).Add<Animation>();
            var combo = Ui("Combo", play.transform).transform;
            Image("ComboFrame", combo);
            gc.combos = new Combos { comboFull = Image("ComboFull", combo) };
            var lostCoins = Ui("LostCoinsAnimation", Ui("LostCoins", play.transform).transform);
            lostCoins.Add<BuyCoinsAnimEvent>().buyCoinsAnimator = lostCoins.Animator("LoseCoins@1=PlayEmptyState");
            gc.timeText = TextX("TimeText", play.transform, "00:00");

            var highScore = MenuUi("HighScoreMenu", c, false, "ResetObject", "bool:IsOpen@1=FinishHolderInHighScoreMenu");
            var hs = highScore.Add<HighScoreMenu>();
            GameObject Card<T>(string name, System.Action<T> link, params string[] events) where T : Component
            {
                var g = Ui(name, highScore.transform, false);
                g.Animator(events);
                link(g.Add<T>());
                return g;
            }
            const string sound = "enable@0.1=ShowFinishMenuCardSound";
            hs.highScoreAnimHolder = Card<ShowPointsWonCardAnimEvent>("HighScoreHolder", e => e.highScoreScript = hs, "enable@1=PlayPointsWon");
            texts.highScore = TextX("HighScoreText", hs.highScoreAnimHolder.transform);
            hs.pointsWonAnimHolder = Card<ShowCoinsRewardAnimEvent>("PointsWonHolder", e => e.highScoreScript = hs, sound, "enable@1=PlayCoinsReward");
            hs.pointsWonText = texts.pointsWon = TextX("PointsWonText", hs.pointsWonAnimHolder.transform);
            hs.coinsRewardAnimHolder = Card<ShowStarsInfoAnimEvent>("CoinsRewardHolder", e => e.highScoreScript = hs, sound, "enable@1=PlayStarsInfo");
            texts.coinsReward = TextX("CoinsRewardText", hs.coinsRewardAnimHolder.transform);
            var starsCard = hs.starsInfoAnimHolder = Card<FillingTheStarsAnimEvent>("StarsInfoHolder", e => e.highScoreScript = hs, sound, "enable@1=FillTheStars");
            hs.finishStars = Image("FinishStars", starsCard.transform);
            var stars = Enumerable.Range(1, 5).Select(i => Ui("BigStar" + i, starsCard.transform, false).Add<Animation>()).ToArray();
            hs.bigStars = new BigStars { finishBigStar1 = stars[0].gameObject, finishBigStar2 = stars[1].gameObject, finishBigStar3 = stars[2].gameObject, finishBigStar4 = stars[3].gameObject, finishBigStar5 = stars[4].gameObject };
            hs.bigStarsAnims = new BigStarsAnimations { bigStar1AnimationHolder = stars[0], bigStar2AnimationHolder = stars[1], bigStar3AnimationHolder = stars[2], bigStar4AnimationHolder = stars[3], bigStar5AnimationHolder = stars[4] };
            texts.pts = TextX("PtsText", starsCard.transform);
            var nextCard = hs.nextStarsAnimHolder = Card<ShowContinueButtonAnimEvent>("NextStarHolder", e => e.highScoreScript = hs, sound, "enable@0.5=PlayStarParticles", "enable@0.6=WinStarSound", "enable@1=ShowContinueButton");
            hs.pointsToNextStarFinish = texts.pointsToNextStar = TextX("PointsToNextStarText", nextCard.transform);
            var starInfo = nextCard.Add<ShowNextStarInfoAnimEvent>();
            starInfo.highScoreScript = hs;
            starInfo.numberOfStars = Label("NumberOfStarsText", nextCard.transform);
            foreach (var field in typeof(ShowNextStarInfoAnimEvent).GetFields().Where(f => f.FieldType == typeof(ParticleSystem)))
                field.SetValue(starInfo, Go(field.Name, nextCard.transform).Add<ParticleSystem>());
            hs.btnContinue = Button("ContinueButton", highScore.transform, hs.ContinueBtn, false).gameObject;
            texts.continueBtn = TextX("ContinueText", hs.btnContinue.transform);

            var pause = MenuUi("PauseMenu", c, false);
            var pauseMenu = pause.Add<PauseMenu>();
            (pauseMenu.buttonOn, pauseMenu.buttonOff) = (Sprite("On"), Sprite("Off"));
            texts.pauseMenuTitle = TextX("PauseTitle", pause.transform);
            texts.resumeBtn = TextX("ResumeText", Button("ResumeButton", pause.transform, gc.ResumeGame).transform);
            texts.quitBtn = TextX("QuitText", Button("QuitButton", pause.transform, pauseMenu.QuitButton).transform);
            pauseMenu.pauseMusicButton = Button("MusicButton", pause.transform, pauseMenu.BackgroundMusicButton).GetComponent<Image>();
            pauseMenu.pauseSoundButton = Button("SoundButton", pause.transform, pauseMenu.ClickSoundButton).GetComponent<Image>();

            var penalty = MenuUi("PenaltyPauseMenu", c, false);
            var penaltyMenu = penalty.Add<PenaltyPauseMenu>();
            texts.penaltyPauseTitle = TextX("PenaltyPauseTitle", penalty.transform);
            penaltyMenu.numbers = Ui("Numbers", penalty.transform);
            penaltyMenu.timeForPenaltyText = Label("PenaltyTimeText", penaltyMenu.numbers.transform, "5");
            penaltyMenu.penaltyContinueButton = Button("PenaltyContinueButton", penalty.transform, gc.ResumeGame, false).gameObject;
            texts.penaltyContinue = TextX("PenaltyContinueText", penaltyMenu.penaltyContinueButton.transform);

            var ready = MenuUi("HolderReady", c, false);
            ready.GetComponent<Animator>().SetBool("IsOpen", true); // its controller's default: open until ReadyGo's Hide
            var readyGo = Ui("ReadyGo", ready.transform);
            readyGo.Animator("enable@0.1=StartAnimationSound", "enable@1.5=Hide");
            readyGo.Add<StartMenuAnimEvent>();
            texts.ready = TextX("ReadyText", readyGo.transform);
            texts.go = TextX("GoText", readyGo.transform);

            var inApp = MenuUi("InAppMenu", c, false);
            var video = MenuUi("VideoForCoinsMenu", c, false);
            texts.videoTitle = TextX("VideoTitle", video.transform);
            var yes = Button("VideoYesButton", video.transform);
            yes.onClick.AddPersistentListener(gc, "ShowVideo", true);
            texts.videoYes = TextX("VideoYesText", yes.transform);
            var no = Button("VideoNoButton", video.transform);
            no.onClick.AddPersistentListener(gc, "ShowVideo", false);
            texts.videoNo = TextX("VideoNoText", no.transform);

            var wrongAnswers = Ui("WrongAnswers", c);
            var pool = wrongAnswers.Add<WrongAnswerObjectPooler>();
            pool.canvas = wrongAnswers.Add<Canvas>();
            pool.pooledAmount = 5;
            pool.pooledObject = Host.BuildPrefab(() =>
            {
                var marker = Image("WrongAnswer", null).gameObject;
                marker.tag = "WrongAnswer";
                marker.Add<DestroyWrongAnswer>();
                return marker;
            });

            var bingo = Ui("Bingo", c);
            var bingoAnimation = Ui("BingoAnimation", bingo.transform);
            bingoAnimation.Animator();
            for (int i = 0; i < 6; i++) Image("BingoPart" + i, bingoAnimation.transform);
            Label("BingoMultiplierText", bingoAnimation.transform);
            gc.bingos = new Bingo { bingo = bingo };

            var hint = Ui("Hint", c, false);
            hint.tag = "Hint";
            hint.Add<DestroyHint>();
            hint.Add<HintAnimEvent>();
            hint.Animator("enable@0.1=HintSound");
            gc.hints = new Hint { btnHint = hintButton, hint = hint, lostCoinsAnimator = lostCoins.GetComponent<Animator>() };

            var character = MenuUi("CharacterMenu", c, true, "Start"); // closed: Start again, past the sentences, opens HolderReady
            var characterController = character.Add<LevelCharacterController>();
            Image("CharacterBackground", character.transform);
            Image("Character", character.transform);
            var frame = Button("CharacterFrame", character.transform, characterController.Next).transform;
            characterController.frameText = TextX("FrameText", frame);
            characterController.tapToContinueText = (texts.tapToContinueText = TextX("TapToContinueText", frame, "", false)).gameObject;
            characterController.skipText = (texts.skipText = TextX("SkipText", frame, "", false)).gameObject;
            characterController.holdReady = ready;
            characterController.menuManager = manager;
            manager.CurrentMenu = character.GetComponent<Menu>();

            gc.menuManager = manager;
            gc.scripts = new Scripts { highScoreScript = hs, penaltyPauseMenuScript = penaltyMenu, cameraZoomScript = camera.Add<CameraZoom>() };
            gc.menus = new Menus { gamePlay = play, highScore = highScore, pause = pause, penaltyPause = penalty, holdReady = ready, videoForCoins = video, inApp = inApp, character = character };
        }

        /// <summary>The hidden objects of every scene holder: object names, their keys (lower case) and words.</summary>
        static readonly string[] Words = { "Apple", "Bell", "Book", "Candle", "Clock", "Cup", "Feather", "Hat", "Key", "Lamp", "Ring", "Shoe" };

        static void RegisterSceneHolders()
        {
            for (int n = 1; n <= GeneralSettings.numberOfLevels / 2; n++)
            {
                int number = n;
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
            water.Add<Water2DScript>().WaveSpeedX = 0.25f;
            var leaves = Go("Leaves", background.transform);
            leaves.Add<ParticleSystem>();
            leaves.Add<LeavesParticlesController>();
            var foreground = Go("Foreground", background.transform);
            foreground.Add<MeshRenderer>();
            foreground.Add<MeshRendererOrderInLayer>();
            var game = Go("Level" + number + "Game", Go("Level" + number, holder.transform).transform);
            game.Add<LevelXGameXBaseClass>();
            var hiddenObjects = Go("HiddenObjects", game.transform);
            hiddenObjects.tag = "HiddenObjects";
            holder.Add<BundleImporter>().hiddenObjectsInThisGame = Words.Select((word, i) =>
            {
                var o = Go(word, hiddenObjects.transform);
                o.transform.localPosition = new Vector3(1.8f * (i % 3 - 1), 1.2f * (2 * (i / 3) - 3), 0);
                o.Add<BoxCollider2D>();
                var hidden = o.Add<HiddenObject>();
                (hidden.hiddenObjectName, hidden.translatedWord) = (word.ToLowerInvariant(), word);
                var animationHolder = Go("AnimationHolder", o.transform);
                animationHolder.Add<Animation>();
                Go("Pivot", animationHolder.transform).transform.localPosition = new Vector3(0, 0.25f, 0);
                return o;
            }).ToArray();
            return holder;
        }
    }
}
