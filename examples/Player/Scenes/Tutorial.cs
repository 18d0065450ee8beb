// The "Tutorial" scene: the tutorial's canvas and menus, the hidden objects over their background, the zooming
// camera and GameControllerTutorial with its groups.
using EngineHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The tutorial's words: each hidden object's name and the word listed for it.</summary>
        static readonly (string word, float x, float y)[] TutorialObjects =
            { ("Apple", -1.8f, 3.5f), ("Book", 1.5f, 2.5f), ("Clock", -0.5f, 0.8f), ("Lamp", 1.8f, -1f), ("Key", -1.5f, -2.5f), ("Cup", 0.8f, -4f) };

        static void Tutorial()
        {
            // A menu opened and closed by MenuManager: its close clip ends with Menu.ResetObject.
            GameObject MenuUi(string name, Transform parent, bool active, params string[] events)
            {
                var g = Ui(name, parent, active, 1080, 1920);
                g.Animator(events).OnParameter("IsOpen", false, 0.5f, "ResetObject");
                g.Add<Menu>();
                return g;
            }

            var canvas = Ui("Canvas", null, true, 1080, 1920);
            var c = canvas.transform;
            canvas.tag = "Canvas";
            var controller = Go("GameController").Add<GameControllerTutorial>();
            var manager = canvas.Add<MenuManager>();
            var texts = canvas.Add<LevelsMenuTexts>();
            canvas.With<WrongAnswerObjectPooler>(p =>
            {
                p.canvas = canvas.Add<Canvas>();
                p.pooledObject = Host.BuildPrefab(() => { var m = Image("WrongAnswer", null).gameObject; m.tag = "WrongAnswer"; m.Add<DestroyWrongAnswer>(); return m; });
            });

            var gameplay = MenuUi("GameplayMenu", c, true);
            var list = Ui("Items", gameplay.transform).transform;
            GameObject Item(int i)
            {
                var holder = Ui("Item" + i + "AnimHolder", Ui("Item" + i, list).transform);
                holder.Add<Animation>();
                TextX("Item" + i + "Text", Ui("Frame", holder.transform).transform);
                return holder;
            }
            controller.items = new ItemsTutorial { item1AnimHolder = Item(1), item2AnimHolder = Item(2), item3AnimHolder = Item(3) };
            controller.combos = new CombosTutorial { comboFull = Image("ComboFull", Ui("Combo", gameplay.transform).transform) };
            Button("PauseButton", gameplay.transform, controller.PauseGame);
            var lostCoins = Ui("LostCoins", gameplay.transform).Animator();
            var hint = Image("Hint", c, false).gameObject;
            hint.tag = "Hint";
            hint.Add<DestroyHint>();
            hint.Add<HintAnimEvent>();
            hint.Animator("enable@0=HintSound");
            controller.hints = new HintTutorial { btnHint = Button("HintButton", gameplay.transform, controller.Hint), hint = hint, lostCoinsAnimator = lostCoins };

            // The high score menu and its cards, each shown by the clip event of the one before.
            var high = MenuUi("HighScoreMenu", c, false, "bool:IsOpen@0.5=FinishHolderInHighScoreMenu");
            var score = high.Add<HighScoreMenu>();
            GameObject Card(string name, params string[] events) { var g = Ui(name, high.transform, false); g.Animator(events); return g; }
            score.finishStars = Image("FinishStars", high.transform);
            score.bigStars = new BigStars();
            score.bigStarsAnims = new BigStarsAnimations();
            for (int i = 1; i <= 5; i++)
            {
                var star = Image("BigStar" + i, score.finishStars.transform, false).gameObject;
                typeof(BigStars).GetField("finishBigStar" + i).SetValue(score.bigStars, star);
                typeof(BigStarsAnimations).GetField("bigStar" + i + "AnimationHolder").SetValue(score.bigStarsAnims, star.Add<Animation>());
            }
            score.highScoreAnimHolder = Card("HighScoreAnimHolder", "enable@0.5=PlayPointsWon");
            score.highScoreAnimHolder.Add<ShowPointsWonCardAnimEvent>().highScoreScript = score;
            score.pointsWonAnimHolder = Card("PointsWonAnimHolder", "enable@0=ShowFinishMenuCardSound", "enable@0.5=PlayCoinsReward");
            score.pointsWonAnimHolder.Add<ShowCoinsRewardAnimEvent>().highScoreScript = score;
            score.coinsRewardAnimHolder = Card("CoinsRewardAnimHolder", "enable@0=ShowFinishMenuCardSound", "enable@0.5=PlayStarsInfo");
            score.coinsRewardAnimHolder.Add<ShowStarsInfoAnimEvent>().highScoreScript = score;
            score.starsInfoAnimHolder = Card("StarsInfoAnimHolder", "enable@0=ShowFinishMenuCardSound", "enable@0.5=FillTheStars");
            score.starsInfoAnimHolder.Add<FillingTheStarsAnimEvent>().highScoreScript = score;
            score.nextStarsAnimHolder = Card("NextStarsAnimHolder", "enable@0=ShowFinishMenuCardSound", "enable@0.3=PlayStarParticles", "enable@0.5=ShowContinueButton");
            score.nextStarsAnimHolder.Add<ShowContinueButtonAnimEvent>().highScoreScript = score;
            var next = score.nextStarsAnimHolder.Add<ShowNextStarInfoAnimEvent>();
            next.highScoreScript = score;
            next.numberOfStars = Label("NumberOfStars", score.nextStarsAnimHolder.transform);
            foreach (var f in typeof(ShowNextStarInfoAnimEvent).GetFields())
                if (f.FieldType == typeof(ParticleSystem)) f.SetValue(next, Go(f.Name, score.nextStarsAnimHolder.transform).Add<ParticleSystem>());
            texts.highScore = TextX("HighScoreText", score.highScoreAnimHolder.transform);
            texts.pointsWon = score.pointsWonText = TextX("PointsWonText", score.pointsWonAnimHolder.transform);
            texts.pts = TextX("PtsText", score.pointsWonAnimHolder.transform);
            texts.coinsReward = TextX("CoinsRewardText", score.coinsRewardAnimHolder.transform);
            texts.pointsToNextStar = score.pointsToNextStarFinish = TextX("PointsToNextStarText", score.nextStarsAnimHolder.transform);
            score.btnContinue = Button("ContinueButton", high.transform, score.ContinueBtn, false).gameObject;
            texts.continueBtn = TextX("ContinueText", score.btnContinue.transform);

            var pause = MenuUi("PauseMenu", c, false);
            var pauseMenu = pause.Add<PauseMenu>();
            pauseMenu.buttonOn = Sprite("ButtonOn");
            pauseMenu.buttonOff = Sprite("ButtonOff");
            pauseMenu.pauseMusicButton = Button("MusicButton", pause.transform, pauseMenu.BackgroundMusicButton).GetComponent<Image>();
            pauseMenu.pauseSoundButton = Button("SoundButton", pause.transform, pauseMenu.ClickSoundButton).GetComponent<Image>();
            texts.pauseMenuTitle = TextX("PauseTitle", pause.transform);
            texts.resumeBtn = TextX("ResumeText", Button("ResumeButton", pause.transform, controller.ResumeGame).transform);
            texts.quitBtn = TextX("QuitText", Button("QuitButton", pause.transform, pauseMenu.QuitButton).transform);

            // Bingo: its clip ends with FadeAnimEvent hiding it again; child(0).child(6) shows the multiplier.
            var bingo = Ui("Bingo", c, false);
            var bingoHolder = Ui("BingoHolder", bingo.transform);
            bingoHolder.Animator("Bingo2Animation@1=DisableFadeTransitionHolder");
            bingoHolder.Add<FadeAnimEvent>();
            for (int i = 0; i < 6; i++) Image("BingoLetter" + i, bingoHolder.transform);
            Label("BingoMultiplier", bingoHolder.transform);
            controller.bingos = new BingoTutorial { bingo = bingo };

            var black = Image("BlackBackground", c, false).gameObject;
            black.Animator();
            var tutorialMenu = MenuUi("TutorialMenu", c, false);
            texts.tapToContinueText = TextX("TapToContinueText", Button("TutorialMenuButton", tutorialMenu.transform, controller.CloseTutorialMenu).transform);
            texts.skipText = TextX("SkipText", tutorialMenu.transform);
            controller.firstOtherRunElements = new FirstOtherRunElements { tutorialMenu = tutorialMenu, blackBackground = black };
            controller.menus = new MenusTutorial { gamePlayMenu = gameplay, highScoreMenu = high, pauseMenu = pause };
            controller.menuManager = manager;
            manager.CurrentMenu = gameplay.GetComponent<Menu>();

            // The picture: a background the camera keeps its view in, and the hidden objects in front of it.
            var background = Go("Background");
            background.Add<SpriteRenderer>().sprite = Sprite("TutorialBackground");
            background.Add<BoxCollider2D>().size = new Vector2(5.7375f, 10.2f);
            var holder = Go("HiddenObjects");
            holder.tag = "HiddenObjects";
            controller.hiddenObjectsInThisGame = new GameObject[TutorialObjects.Length];
            for (int i = 0; i < TutorialObjects.Length; i++)
            {
                var (word, x, y) = TutorialObjects[i];
                var g = controller.hiddenObjectsInThisGame[i] = Go(word, holder.transform);
                g.transform.localPosition = new Vector3(x, y, -1);
                g.Add<SpriteRenderer>().sprite = Sprite(word);
                g.Add<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
                g.With<HiddenObject>(h => h.hiddenObjectName = h.translatedWord = word);
                var animationHolder = Go("AnimationHolder", g.transform);
                animationHolder.Add<Animation>();
                Go("Pivot", animationHolder.transform);
            }

            var camera = Go("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.Add<Camera>().orthographicSize = 5.1f;
            camera.With<CameraZoomTutorial>(z => { z.background = background; z.gameController = controller; z.enabled = false; });
            Go("EventSystem").Add<EventSystem>();
        }
    }
}
