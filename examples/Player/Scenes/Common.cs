// The parts the "Level" and "Tutorial" scenes share: menus closed by their animator, the gameplay menu's item list,
// the high score menu with its cards, the pause menu, the hint and the pool of wrong-answer markers.
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>A menu that closes by its animator: `closed` is the clip event sent when IsOpen turns false.</summary>
        static GameObject MenuUi(string name, Transform parent, bool active, string closed = "ResetObject", params string[] events)
        {
            // Every menu fills the 1080 by 1920 screen. The extra events come first, and the
            // closing event is appended last. With the default, 0.5 s after IsOpen turns false the
            // animator fires ResetObject.
            var g = Ui(name, parent, active, 1080, 1920);
            // The '!' in "bool:IsOpen!" makes the event match IsOpen set to false; see
            // Build.Animator.
            g.Animator(events.Append("bool:IsOpen!@0.5=" + closed).ToArray());
            g.Add<Menu>();
            return g;
        }

        /// <summary>The item list's three holders, each with its text at child(0).child(0).</summary>
        static GameObject[] ItemHolders(Transform menu)
        {
            // The chain for each item is Items/ItemN/ItemNAnimHolder/ItemNFrame/ItemNText. The
            // returned holders are the AnimHolders, which is why their text sits at
            // child(0).child(0).
            var items = Ui("Items", menu).transform;
            return Enumerable.Range(1, 3).Select(i =>
            {
                var holder = Ui("Item" + i + "AnimHolder", Ui("Item" + i, items).transform);
                holder.Add<Animation>();
                TextX("Item" + i + "Text", Ui("Item" + i + "Frame", holder.transform).transform);
                return holder;
            }).ToArray();
        }

        /// <summary>The high score menu and its cards, each shown by the clip event of the one before.</summary>
        static HighScoreMenu HighScore(Transform parent, LevelsMenuTexts texts)
        {
            // The menu starts inactive. When its IsOpen turns true, FinishHolderInHighScoreMenu
            // fires 0.5 s later, and each card's own enable event then starts the card after it.
            var menu = MenuUi("HighScoreMenu", parent, false, "ResetObject", "bool:IsOpen@0.5=FinishHolderInHighScoreMenu");
            var hs = menu.Add<HighScoreMenu>();
            // Each card is an inactive child of the menu with its own animator, plus a component
            // of type T whose highScoreScript link points back to this menu.
            GameObject Card<T>(string name, System.Action<T> link, params string[] events) where T : Component
            {
                var g = Ui(name, menu.transform, false);
                g.Animator(events);
                link(g.Add<T>());
                return g;
            }
            // This sound plays 0.1 s after each card after the first is enabled.
            const string sound = "enable@0.1=ShowFinishMenuCardSound";
            // The chain runs from HighScoreHolder to PointsWon to CoinsReward to StarsInfo to
            // NextStar, and each card plays the next 0.5 s after it is enabled.
            hs.highScoreAnimHolder = Card<ShowPointsWonCardAnimEvent>("HighScoreHolder", e => e.highScoreScript = hs, "enable@0.5=PlayPointsWon");
            texts.highScore = TextX("HighScoreText", hs.highScoreAnimHolder.transform);
            hs.pointsWonAnimHolder = Card<ShowCoinsRewardAnimEvent>("PointsWonHolder", e => e.highScoreScript = hs, sound, "enable@0.5=PlayCoinsReward");
            hs.pointsWonText = texts.pointsWon = TextX("PointsWonText", hs.pointsWonAnimHolder.transform);
            hs.coinsRewardAnimHolder = Card<ShowStarsInfoAnimEvent>("CoinsRewardHolder", e => e.highScoreScript = hs, sound, "enable@0.5=PlayStarsInfo");
            texts.coinsReward = TextX("CoinsRewardText", hs.coinsRewardAnimHolder.transform);
            var starsCard = hs.starsInfoAnimHolder = Card<FillingTheStarsAnimEvent>("StarsInfoHolder", e => e.highScoreScript = hs, sound, "enable@0.5=FillTheStars");
            hs.finishStars = Image("FinishStars", starsCard.transform);
            // Five inactive stars, each with an Animation. The same five objects fill both
            // BigStars, as objects, and BigStarsAnimations, as animations, in the same order.
            var stars = Enumerable.Range(1, 5).Select(i => Ui("BigStar" + i, starsCard.transform, false).Add<Animation>()).ToArray();
            hs.bigStars = new BigStars { finishBigStar1 = stars[0].gameObject, finishBigStar2 = stars[1].gameObject, finishBigStar3 = stars[2].gameObject, finishBigStar4 = stars[3].gameObject, finishBigStar5 = stars[4].gameObject };
            hs.bigStarsAnims = new BigStarsAnimations { bigStar1AnimationHolder = stars[0], bigStar2AnimationHolder = stars[1], bigStar3AnimationHolder = stars[2], bigStar4AnimationHolder = stars[3], bigStar5AnimationHolder = stars[4] };
            texts.pts = TextX("PtsText", starsCard.transform);
            // The last card plays star particles at 0.3 s and the win sound at 0.4 s, then shows
            // the continue button at 0.5 s.
            var nextCard = hs.nextStarsAnimHolder = Card<ShowContinueButtonAnimEvent>("NextStarHolder", e => e.highScoreScript = hs, sound, "enable@0.3=PlayStarParticles", "enable@0.4=WinStarSound", "enable@0.5=ShowContinueButton");
            hs.pointsToNextStarFinish = texts.pointsToNextStar = TextX("PointsToNextStarText", nextCard.transform);
            // A second component on the same card, linked to the same menu.
            var starInfo = nextCard.Add<ShowNextStarInfoAnimEvent>();
            starInfo.highScoreScript = hs;
            starInfo.numberOfStars = Label("NumberOfStarsText", nextCard.transform);
            // Every public ParticleSystem field of ShowNextStarInfoAnimEvent gets its own child
            // object named after the field, so new fields of that type are filled without changes
            // here.
            foreach (var field in typeof(ShowNextStarInfoAnimEvent).GetFields().Where(f => f.FieldType == typeof(ParticleSystem)))
                field.SetValue(starInfo, Go(field.Name, nextCard.transform).Add<ParticleSystem>());
            // The continue button starts hidden and calls the menu's ContinueBtn.
            hs.btnContinue = Button("ContinueButton", menu.transform, hs.ContinueBtn, false).gameObject;
            texts.continueBtn = TextX("ContinueText", hs.btnContinue.transform);
            return hs;
        }

        /// <summary>The pause menu: resume (the scene's controller), quit, and the music and sound switches.</summary>
        static GameObject PauseUi(Transform parent, LevelsMenuTexts texts, UnityAction resume)
        {
            var pause = MenuUi("PauseMenu", parent, false);
            var pauseMenu = pause.Add<PauseMenu>();
            (pauseMenu.buttonOn, pauseMenu.buttonOff) = (Sprite("ButtonOn"), Sprite("ButtonOff"));
            texts.pauseMenuTitle = TextX("PauseTitle", pause.transform);
            // The caller supplies the resume handler; Level passes its controller's ResumeGame.
            texts.resumeBtn = TextX("ResumeText", Button("ResumeButton", pause.transform, resume).transform);
            texts.quitBtn = TextX("QuitText", Button("QuitButton", pause.transform, pauseMenu.QuitButton).transform);
            // The button's Image, not the button, is kept, so PauseMenu can swap its sprite.
            pauseMenu.pauseMusicButton = Button("MusicButton", pause.transform, pauseMenu.BackgroundMusicButton).GetComponent<Image>();
            pauseMenu.pauseSoundButton = Button("SoundButton", pause.transform, pauseMenu.ClickSoundButton).GetComponent<Image>();
            return pause;
        }

        /// <summary>The hint marker, tagged "Hint": its clip plays the hint sound and DestroyHint hides it again.</summary>
        static GameObject HintUi(Transform parent)
        {
            // The hint starts hidden. The tag lets the hint be found by "Hint".
            var hint = Ui("Hint", parent, false);
            hint.tag = "Hint";
            hint.Add<DestroyHint>();
            hint.Add<HintAnimEvent>();
            // HintSound fires 0.1 s after the hint is enabled.
            hint.Animator("enable@0.1=HintSound");
            return hint;
        }

        /// <summary>The pool of wrong-answer markers (tagged "WrongAnswer") on a canvas of the given object.</summary>
        static WrongAnswerObjectPooler WrongAnswerPool(GameObject g)
        {
            var pool = g.Add<WrongAnswerObjectPooler>();
            // The pool's canvas is on the same object as the pool.
            pool.canvas = g.Add<Canvas>();
            // The marker prefab is built from this factory with no parent.
            pool.pooledObject = Host.BuildPrefab(() =>
            {
                var marker = Image("WrongAnswer", null).gameObject;
                marker.tag = "WrongAnswer";
                marker.Add<DestroyWrongAnswer>();
                return marker;
            });
            return pool;
        }
    }
}
