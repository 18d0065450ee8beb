// The "Tutorial" scene: the tutorial's canvas and menus, the hidden objects over their background, the zooming
// camera and GameControllerTutorial with its groups.
using UnityEngine;
using UnityEngine.EventSystems;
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
            var canvas = Ui("Canvas", null, true, 1080, 1920);
            var c = canvas.transform;
            canvas.tag = "Canvas";
            // The controller is created before the menus because its methods, such as PauseGame
            // and Hint, are passed as the buttons' callbacks below.
            var controller = Go("GameController").Add<GameControllerTutorial>();
            var manager = canvas.Add<MenuManager>();
            var texts = canvas.Add<LevelsMenuTexts>();
            WrongAnswerPool(canvas);

            var gameplay = MenuUi("GameplayMenu", c, true);
            var items = ItemHolders(gameplay.transform);
            // Only the first three holders from ItemHolders are used, one for each item slot.
            controller.items = new ItemsTutorial { item1AnimHolder = items[0], item2AnimHolder = items[1], item3AnimHolder = items[2] };
            controller.combos = new CombosTutorial { comboFull = Image("ComboFull", Ui("Combo", gameplay.transform).transform) };
            Button("PauseButton", gameplay.transform, controller.PauseGame);
            var lostCoins = Ui("LostCoins", gameplay.transform).Animator();
            controller.hints = new HintTutorial { btnHint = Button("HintButton", gameplay.transform, controller.Hint), hint = HintUi(c), lostCoinsAnimator = lostCoins };

            var high = HighScore(c, texts).gameObject;
            // The pause menu's resume action calls ResumeGame on the controller.
            var pause = PauseUi(c, texts, controller.ResumeGame);

            // Bingo: its clip ends with FadeAnimEvent hiding it again; child(0).child(6) shows the multiplier.
            var bingo = Ui("Bingo", c, false);
            var bingoHolder = Ui("BingoHolder", bingo.transform);
            // Unity sends an animation event to the components on the animated object, so
            // FadeAnimEvent must be on bingoHolder, beside the Animator.
            bingoHolder.Animator("Bingo2Animation@1=DisableFadeTransitionHolder");
            bingoHolder.Add<FadeAnimEvent>();
            // The six letters take child indices 0 to 5, which puts the multiplier label added
            // next at index 6; adding a child before it would shift that index.
            for (int i = 0; i < 6; i++) Image("BingoLetter" + i, bingoHolder.transform);
            Label("BingoMultiplier", bingoHolder.transform);
            controller.bingos = new BingoTutorial { bingo = bingo };

            var black = Image("BlackBackground", c, false).gameObject;
            black.Animator();
            var tutorialMenu = MenuUi("TutorialMenu", c, false);
            // The tap-to-continue text is a child of the button that closes the tutorial menu; the
            // skip text sits directly on the menu.
            texts.tapToContinueText = TextX("TapToContinueText", Button("TutorialMenuButton", tutorialMenu.transform, controller.CloseTutorialMenu).transform);
            texts.skipText = TextX("SkipText", tutorialMenu.transform);
            controller.firstOtherRunElements = new FirstOtherRunElements { tutorialMenu = tutorialMenu, blackBackground = black };
            controller.menus = new MenusTutorial { gamePlayMenu = gameplay, highScoreMenu = high, pauseMenu = pause };
            controller.menuManager = manager;
            // The gameplay menu starts as the current menu, which relies on MenuUi having added a
            // Menu component.
            manager.CurrentMenu = gameplay.GetComponent<Menu>();

            // The picture: a background the camera keeps its view in, and the hidden objects in front of it.
            var background = Go("Background");
            // 10.2 is twice the 5.1 passed to MainCamera, and 5.7375 / 10.2 = 0.5625, the same
            // ratio as the canvas's 1080 / 1920.
            background.Add<BoxCollider2D>().size = new Vector2(5.7375f, 10.2f);
            var holder = Go("HiddenObjects");
            holder.tag = "HiddenObjects";
            // The controller's array is sized to the table, so adding an entry to TutorialObjects
            // adds an object here.
            controller.hiddenObjectsInThisGame = new GameObject[TutorialObjects.Length];
            for (int i = 0; i < TutorialObjects.Length; i++)
            {
                // For example, ("Book", 1.5, 2.5) makes an object named Book at local (1.5, 2.5,
                // -1) whose listed word is also Book.
                var (word, x, y) = TutorialObjects[i];
                var g = controller.hiddenObjectsInThisGame[i] = Go(word, holder.transform);
                // A local z of -1 puts each object in front of the background.
                g.transform.localPosition = new Vector3(x, y, -1);
                g.Add<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
                g.With<HiddenObject>(h => h.hiddenObjectName = h.translatedWord = word);
                // Each object gets an AnimationHolder child with an Animation component and an
                // empty Pivot child.
                var animationHolder = Go("AnimationHolder", g.transform);
                animationHolder.Add<Animation>();
                Go("Pivot", animationHolder.transform);
            }

            // The zoom component starts disabled, so the camera does not zoom until something
            // enables it.
            MainCamera(5.1f).With<CameraZoomTutorial>(z => { z.background = background; z.gameController = controller; z.enabled = false; });
            Go("EventSystem").Add<EventSystem>();
        }
    }
}
