// The "Menu" scene: the logo, world and level menus, settings, language, rate us, character, cross promotion, in-app,
// video, feedback and WiFi menus, all wired to one MenuController. Pages are 10 units apart (the level scroll's culling
// keeps the pages within 25 units of its centre).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanredor;
using Lanredor.General;
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The menu's languages, in the order of TextsToTranslate's language labels.</summary>
        static readonly string[] Languages = { "US_en", "French_fr", "German_de", "Russian_ru", "Italian_it", "Spanish_es", "Portuguese_pt",
            "Turkish_tr", "Polish_pl", "Serbian_sr", "Danish_da", "Greek_el", "Indonesian_id", "Japanese_ja", "Korean_ko", "Malay_ms", "Dutch_nl",
            "Norwegian_no", "Thai_th", "Vietnamese_vi", "Chinese_zh", "Finnish_fi", "Swedish_sv", "Arabic_ar", "Hindi_hi", "Slovak_sk" };

        /// <summary>
        /// One MenuController owns every menu. The helpers below register texts for translation,
        /// add full-screen menus and wire buttons by method name; each section then builds a menu
        /// and stores it on the controller or on its menus.
        /// </summary>
        static void Menu()
        {
            // First, so its Awake names the texts before they are enabled.
            var mc = Go("MenuController").Add<MenuController>();
            // The lists start empty. The world and level loops below add one entry per label, lock
            // and play button.
            var t = mc.textsToTranslate = new TextsToTranslate
            {
                worldLabelTexts = new List<TextExtender>(), playButtonsWorld = new List<TextExtender>(), lockTextsWorld = new List<TextExtender>(),
                levelLabelTexts = new List<TextExtender>(), playButtonsLevel = new List<TextExtender>(), lockTextsLevel = new List<TextExtender>(),
                pointsToNextStars = new List<TextExtender>()
            };
            // Named in full to pick the Lanredor.MenuScene type; Level fills a different Menus for
            // its controller.
            var m = mc.menus = new Lanredor.MenuScene.Menus();
            var canvas = Ui("Canvas", null, true, 1080, 1920);
            canvas.tag = "Canvas";
            canvas.Add<Canvas>();
            var manager = mc.menuManagerScript = canvas.Add<MenuManager>();

            // Makes a text and stores it in the public TextsToTranslate field with that name,
            // found by reflection. The name must match a field exactly, because GetField returns
            // null for an unknown name and SetValue would then throw.
            TextExtender Tr(string field, string name, Transform parent)
            {
                var x = TextX(name, parent);
                typeof(TextsToTranslate).GetField(field).SetValue(t, x);
                return x;
            }
            // The text is a child of the button, named after it with "Text" appended; for example,
            // "StartButton" gets "StartButtonText".
            void Labelled(string field, Button b) => Tr(field, b.name + "Text", b.transform);
            // The listener is bound to a method by name with fixed arguments, as an inspector
            // listener would be. For example, ("LoadWorld", 2) calls LoadWorld(2).
            Button Btn(string name, Transform parent, Object target, string method, params object[] args)
            {
                var b = Button(name, parent);
                b.onClick.AddPersistentListener(target, method, args);
                return b;
            }
            // A full-screen menu under the canvas, inactive unless asked. MenuOpenSound fires 0.2
            // s after IsOpen turns true, ResetObject 0.5 s after it turns false, and then the
            // caller's extra events.
            GameObject MenuGo(string name, bool active = false, params string[] events)
            {
                var g = Ui(name, canvas.transform, active, 1080, 1920);
                g.Animator(new[] { "bool:IsOpen!@0.5=ResetObject", "bool:IsOpen@0.2=MenuOpenSound" }.Concat(events).ToArray());
                g.Add<Menu>();
                return g;
            }
            // A native ad page 10 units wide at local x. It holds an ad card with
            // AdChoices/Icon/Media, a cover, a title, a call-to-action button and four cross-promo
            // sprites. Every page made here is added to the controller's nativeElemets, from the
            // world menu and from every level menu.
            GameObject Native(string name, Transform parent, float x)
            {
                var page = Ui(name, parent, true, 10, 60);
                page.transform.localPosition = new Vector3(x, 0, 0);
                var ad = Ui("NativeAd", page.transform, true, 10, 60).Add<NativeAdClass>();
                var choices = Go("AdChoices", ad.transform);
                Go("Icon", choices.transform);
                Go("Media", choices.transform);
                ad.coverImage = Image("Cover", ad.transform);
                ad.title = TextX("Title", ad.transform);
                ad.callToActionButton = Button("CallToAction", ad.transform);
                ad.callToAction = TextX("CallToActionText", ad.callToActionButton.transform);
                ad.crossPromoImages = Enumerable.Range(1, 4).Select(i => Sprite("CrossPromoGame" + i)).ToArray();
                mc.nativeElemets.Add(page);
                return page;
            }
            // A plain UI holder, active unless asked otherwise.
            GameObject Holder(string name, Transform parent, bool active = true) => Ui(name, parent, active);

            manager.backgroundHolder = Go("BackgroundHolder", canvas.transform);
            // The Background menu is built active under the canvas and then moved under the
            // background holder, with its local layout kept.
            MenuGo("Background", true).transform.SetParent(manager.backgroundHolder.transform, false);

            // Logo: the start button shows once the cross promotion is set up (or its loading is given up).
            var logo = m.logo = MenuGo("LogoHolder", true, "enable@0.3=PlayLogoSound");
            // LogoHolder is built active, and its logo sound fires 0.3 s after it is enabled.
            mc.logoEvent = logo.Add<LogoAnimationAnimEvent>();
            Tr("hiddenObject", "HiddenObject", logo.transform);
            Tr("gameName", "GameName", logo.transform);
            var startHolder = Holder("StartButtonHolder", logo.transform);
            // After the HideLoading trigger, ShowStartButton fires 0.5 s later. In the
            // ShowStartBtnAnimation state the start sound fires after 0.2 s. The cross promotion's
            // event gets this animator as its loadingAnimator.
            var loading = startHolder.Animator("trigger:HideLoading@0.5=ShowStartButton", "ShowStartBtnAnimation@0.2=ShowStartButtonSound");
            startHolder.Add<LoadingAnimEvent>();
            Image("Loading", startHolder.transform);
            Labelled("startButton", Btn("StartButton", startHolder.transform, mc, "LogoHolderStartBtn"));
            var cross = Holder("StartCrossPromo", logo.transform);
            var sc = mc.startCrossPromo = new StartCrossPromo { crossPromoAnimator = cross.Animator() };
            // The cross promotion's event is linked to the loading animator as soon as it is
            // added.
            mc.crossEvent = cross.With<CrossPromotionAnimEvent>(e => e.loadingAnimator = loading);
            var play = Btn("StartCrossPromoButton", cross.transform, mc, "StartCrossPromoOpenLink");
            sc.crossPromoGameImage = Ui("CrossPromoGameImage", play.transform).Add<RawImage>();
            sc.crossPromoGameName = TextX("CrossPromoGameName", play.transform);
            Tr("freeSimilarGames", "FreeSimilarGames", cross.transform);
            // These three objects are the button, the game image and the game name.
            sc.crossPromoObjects = new[] { play.gameObject, sc.crossPromoGameImage.gameObject, sc.crossPromoGameName.gameObject };

            // World menu: four world cards side by side and a native cross-promotion card.
            var worldMenu = m.world = MenuGo("WorldMenu");
            // The world scroll's content is 40 units wide, room for four cards 10 units apart.
            var worldsScroll = Ui("WorldsScroll", worldMenu.transform, true, 10, 60).Add<ScrollRect>();
            var worldsContent = worldsScroll.content = (RectTransform)Ui("Worlds", worldsScroll.transform, true, 40, 60).transform;
            mc.scrollTransformWorlds = worldsContent;
            Native("NativeWorld", worldMenu.transform, 0);
            // One World entry per world, filled in order by both loops below.
            mc.worlds = new World[GeneralSettings.numberOfWorlds];
            for (int w = 0; w < GeneralSettings.numberOfWorlds; w++)
            {
                var card = Ui("World" + (w + 1), worldsContent, true, 10, 60);
                // Cards are centred on the content: w = 0, 1, 2, 3 gives x = -15, -5, 5, 15.
                card.transform.localPosition = new Vector3(w * 10 - 15, 0, 0);
                // Each list starts empty and gets one entry per level, or per locked level, in the
                // level loop.
                var world = mc.worlds[w] = new World
                {
                    worldCard = card, levels = new List<GameObject>(), numberOfStars = new List<Text>(), unlockNextLevel = new List<TextExtender>(),
                    pointsToNextStar = new List<TextExtender>(), starsInfoCards = new List<GameObject>(), nextStarInfoCards = new List<GameObject>(),
                    playButtonsLevel = new List<GameObject>(), locks = new List<GameObject>(), levelsAnimationHolders = new List<Animator>(),
                    mainMenuStarsInLevel = new List<Image>(), mainMenuLevelBigStars = new List<GameObject>()
                };
                world.imageAnimator = Image("WorldImage", card.transform).gameObject.Animator();
                var label = TextX("WorldLabel", card.transform);
                label.gameObject.With<TextScaler>(s => { s.fontSize = 40; s.marginsInPercent = 5; });
                t.worldLabelTexts.Add(label);
                // The first world starts with its stars card shown, no lock and a visible play
                // button. Later worlds start with the lock shown and no play button, and only they
                // get a lock text, so lockTextsWorld has one entry fewer than there are worlds.
                world.starsCard = Holder("StarsCard", card.transform, w == 0);
                world.stars = Label("WorldStars", world.starsCard.transform);
                world.lockInfo = Holder("LockInfo", card.transform, w > 0);
                world.lockAnimation = Go("WorldLock", world.lockInfo.transform).Add<Animation>();
                if (w > 0) t.lockTextsWorld.Add(TextX("WorldLockText", world.lockInfo.transform));
                // LoadWorld gets the zero-based world index.
                world.playButtonsWorld = Btn("PlayWorld" + (w + 1), card.transform, mc, "LoadWorld", w).gameObject;
                world.playButtonsWorld.SetActive(w == 0);
                t.playButtonsWorld.Add(TextX("PlayText", world.playButtonsWorld.transform));
            }

            // Level menus: pages of two levels and a native card, ten levels in fourteen pages, snapped by the scroll.
            for (int w = 0; w < GeneralSettings.numberOfWorlds; w++)
            {
                // The same World entries the world loop filled.
                var world = mc.worlds[w];
                var levelMenu = world.levelMenu = MenuGo("LevelMenu" + (w + 1));
                // The level scroll moves horizontally only.
                var scroll = Ui("LevelsScroll", levelMenu.transform, true, 10, 60).With<ScrollRect>(s => s.vertical = false);
                // The content is 140 units wide, fourteen pages of 10.
                var content = scroll.content = (RectTransform)Ui("Levels", scroll.transform, true, 140, 60).transform;
                var pages = new List<GameObject>();
                // p counts pages and k counts levels. Pages 2, 5, 8 and 11 (p % 3 == 2) are native
                // cards, which leaves ten levels. Pages sit at x = p·10 − 65, from -65 to 65; for
                // example, p = 3 is Level3 (k = 2) at x = -35.
                for (int p = 0, k = 0; p < 14; p++)
                {
                    // Native pages go into pages but not into world.levels, so the snap gets
                    // fourteen elements but ten elementsLevels.
                    if (p % 3 == 2) { pages.Add(Native("Native", content, p * 10 - 65)); continue; }
                    var level = Ui("Level" + (k + 1), content, true, 10, 60);
                    level.transform.localPosition = new Vector3(p * 10 - 65, 0, 0);
                    pages.Add(level);
                    world.levels.Add(level);
                    // In each world only the first level starts with its stars info, next-star
                    // info and play button shown.
                    bool open = k == 0;
                    t.levelLabelTexts.Add(TextX("LevelLabel", level.transform));
                    var holder = Holder("AnimationHolder", Holder("ImageHolder", level.transform).transform);
                    var animator = holder.Animator();
                    Image("LevelImage", holder.transform);
                    world.numberOfStars.Add(Label("LevelStars", level.transform));
                    var info = Holder("StarsInfo", level.transform, open);
                    world.starsInfoCards.Add(info);
                    world.mainMenuStarsInLevel.Add(Image("StarFill", info.transform));
                    var bigStars = Holder("BigStars", info.transform);
                    // Each level's five big stars start hidden.
                    for (int s = 1; s <= 5; s++) Image("BigStar" + s, bigStars.transform, false);
                    world.mainMenuLevelBigStars.Add(bigStars);
                    var next = Holder("NextStarInfo", level.transform, open);
                    world.nextStarInfoCards.Add(next);
                    var points = TextX("PointsToNextStar", next.transform);
                    world.pointsToNextStar.Add(points);
                    t.pointsToNextStars.Add(points);
                    // The level argument is w·10 + k; for example, world 2 (w = 1), Level4 (k = 3)
                    // passes 13.
                    var playLevel = Btn("PlayLevel" + (k + 1), level.transform, mc, "LoadLevel", w * 10 + k).gameObject;
                    playLevel.SetActive(open);
                    world.playButtonsLevel.Add(playLevel);
                    t.playButtonsLevel.Add(TextX("PlayText", playLevel.transform));
                    // Level 1 has no lock. The lock lists and levelsAnimationHolders therefore
                    // have nine entries per world, where entry k − 1 belongs to level k + 1.
                    if (k > 0)
                    {
                        var lockGo = Holder("Lock", level.transform);
                        Go("LockAnimation", lockGo.transform).Add<Animation>();
                        var lockText = TextX("LockText", lockGo.transform);
                        world.locks.Add(lockGo);
                        world.unlockNextLevel.Add(lockText);
                        t.lockTextsLevel.Add(lockText);
                        world.levelsAnimationHolders.Add(animator);
                    }
                    k++;
                }
                var center = Ui("Center", levelMenu.transform);
                // The snap sits on the scroll's object and is given every page, only the level
                // pages, and the Center object.
                var snap = world._horizontalScrollSnap = scroll.gameObject.Add<HorizontalScrollSnap>();
                snap.elements = pages.ToArray();
                snap.elementsLevels = world.levels.ToArray();
                snap.center = center;
                // The arrows call the snap's scroll methods by name.
                snap.leftButton = Btn("LeftArrow", levelMenu.transform, snap, "ScrollLeftToUnlocked").gameObject;
                snap.rightButton = Btn("RightArrow", levelMenu.transform, snap, "ScrollRightToUnlocked").gameObject;
            }

            // The coins and settings bar over the world and level menus, and the WiFi icon shown while offline.
            var sub = m.settingsSub = Holder("SettingsCoinsSub", canvas.transform, false);
            // The bar starts inactive (its holder was built hidden) and is linked to the
            // controller.
            var bar = mc.settingsCoinsScript = sub.Add<SettingsCoinsSubMenu>();
            bar.gameControllerMenu = mc;
            // The back button has two listeners, added in this order: ShowMenu with the world
            // menu, then RemoveBackButton(true).
            var subBack = Btn("SubBack", sub.transform, manager, "ShowMenu", worldMenu);
            subBack.onClick.AddPersistentListener(bar, "RemoveBackButton", true);
            bar.backButton = subBack.gameObject;
            // The coins label sits inside the coins button, which opens the video-for-coins offer.
            mc.coins = Label("Coins", Btn("CoinsButton", sub.transform, mc, "VideoForCoinsBtn").transform);
            Btn("SettingsButton", sub.transform, mc, "SettingsFromWorldsOrLevels");
            // The three social buttons each sit in their own row.
            bar.fbLikeBtn = Btn("FacebookButton", Holder("FacebookRow", sub.transform).transform, bar, "FacebookLikePage").gameObject;
            bar.twitterLikeBtn = Btn("TwitterButton", Holder("TwitterRow", sub.transform).transform, bar, "TwitterLikePage").gameObject;
            bar.instagramLikeBtn = Btn("InstagramButton", Holder("InstagramRow", sub.transform).transform, bar, "InstagramLikePage").gameObject;
            // The WiFi icon starts hidden.
            mc.wifiIcon = Btn("WifiIcon", canvas.transform, mc, "ClickOnTurnWiFiOnIcon").gameObject;
            mc.wifiIcon.SetActive(false);

            // These four menus are built before any button that opens them, because the menus are
            // the buttons' listener arguments.
            var settings = m.settings = MenuGo("SettingsMenu");
            var language = m.language = MenuGo("LanguageMenu");
            var feedback = m.feedback = MenuGo("FeedbackMenu");
            var crossMenu = m.crosPromo = MenuGo("CrossPromoMenu");
            var sm = settings.Add<SettingsMenu>();
            sm.gameControllerMenu = mc;
            sm.menuManager = manager;
            sm.worldMenu = worldMenu;
            sm.buttonOn = Sprite("ButtonOn");
            sm.buttonOff = Sprite("ButtonOff");
            Tr("settings", "SettingsTitle", settings.transform);
            sm.settingsMusicButton = Btn("MusicButton", settings.transform, sm, "BackgroundMusicButton").GetComponent<Image>();
            sm.settingsSoundButton = Btn("SoundButton", settings.transform, sm, "ClickSoundButton").GetComponent<Image>();
            // Labelled fills t.notificationsButton here, and the next line reads it, so the two
            // must stay in this order.
            Labelled("notificationsButton", Btn("NotificationsButton", settings.transform, sm, "NotificationsOnOff"));
            sm.notificationsButtonText = t.notificationsButton;
            // ShowMenuOnButtonClick receives the menu to open as its argument.
            Labelled("languageBtn", Btn("LanguageButton", settings.transform, manager, "ShowMenuOnButtonClick", language));
            Labelled("supportButton", Btn("SupportButton", settings.transform, manager, "ShowMenuOnButtonClick", feedback));
            Btn("MoreGamesButton", settings.transform, manager, "ShowMenuOnButtonClick", crossMenu);
            Btn("ClearCacheButton", settings.transform, bar, "ClearAllCashe");
            Btn("TutorialButton", settings.transform, bar, "LoadTutorial");
            // A plain button whose only listener is NativeShare.Share, with a fixed subject and
            // message.
            var share = Button("ShareButton", settings.transform).gameObject.Add<NativeShare>();
            share.subject = "A hidden object game";
            share.ShareMessage = "Find the hidden objects with me!";
            share.GetComponent<Button>().onClick.AddPersistentListener(share, "Share");
            // Back runs SettingsMenu.ShowMenu, then re-enables the coins and settings bar.
            Btn("SettingsBack", settings.transform, sm, "ShowMenu").onClick.AddPersistentListener(manager, "EnableObject", sub);

            Tr("selectYourLanguage", "SelectYourLanguage", language.transform);
            foreach (var l in Languages)
            {
                // The last three characters are the code and the rest is the field name. For
                // example, "US_en" gives code "_en", field "US", button "Language_en" and a call
                // to SetLanguageInMenu("_en").
                var code = l.Substring(l.Length - 3);
                Labelled(l.Substring(0, l.Length - 3), Btn("Language" + code, language.transform, mc, "SetLanguageInMenu", code));
            }
            Btn("LanguageBack", language.transform, manager, "ShowMenu", settings);

            // These texts are named after their own fields.
            foreach (var f in new[] { "supportMenuTitle", "subject", "privacyPolicy", "privacyPolicyDescription", "email", "details" })
                Tr(f, f, feedback.transform);
            // Submit gets a translated label but no listener.
            Labelled("submite", Button("Submit", feedback.transform));
            Labelled("cancel", Btn("Cancel", feedback.transform, manager, "ShowMenu", settings));

            var rate = m.rateUs = MenuGo("RateUsMenu");
            var rateUs = rate.Add<RateUs>();
            rateUs.gameControllerMenu = mc;
            rateUs.menuManagerScript = manager;
            Tr("rateThisApp", "RateThisApp", rate.transform);
            Labelled("rateBtn", Btn("RateButton", rate.transform, rateUs, "RateUsButton"));
            Labelled("remindLater", Btn("RemindLaterButton", rate.transform, rateUs, "CloseRateUsWindow"));
            var thanks = Holder("ThankYou", rate.transform);
            // The thank-you holder gets a bare animator, kept on RateUs.
            rateUs.thankYouAnimation = thanks.Animator();
            Tr("thanksForRating", "ThanksForRating", thanks.transform);

            // Cross promotion: the list of games the exit offers, and the back button the end of the game shows.
            Tr("moreSimilarGames", "MoreSimilarGames", crossMenu.transform);
            // The back button starts hidden.
            mc.crossPromoBackButton = Btn("BackButton", crossMenu.transform, mc, "CrossPromoMenuBackButton").gameObject;
            mc.crossPromoBackButton.SetActive(false);
            // Ten buttons call OpenLink with 0 to 9. The image and name arrays follow the same
            // order, so index i matches button i + 1.
            var games = Enumerable.Range(0, 10).Select(i => Btn("CrossPromoGame" + (i + 1), crossMenu.transform, mc, "OpenLink", i)).ToList();
            mc.exitCrossPromo = new ExitCrossPromo
            {
                crossPromoGameImages = games.Select(g => Ui("GameIcon", g.transform).Add<RawImage>()).ToArray(),
                crossPromoGameNames = games.Select(g => TextX("GameName", g.transform)).ToArray()
            };

            var inApp = m.inApp = MenuGo("InAppMenu");
            inApp.Add<SetInAppPricesToButtons>().gameControllerMenu = mc;
            var panel = Ui("Panel", inApp.transform, true, 1000, 600);
            var grid = Ui("Packs", panel.transform, true, 1000, 600).With<GridLayoutGroup>(g => g.spacing = new Vector2(20, 20));
            var scaler = panel.Add<InAppObjectsScaler>();
            // The two private fields are set by reflection on the instance, so their names must
            // match InAppObjectsScaler exactly.
            foreach (var (field, value) in new (string, object)[] { ("gridLayout", grid), ("rectTransformInParent", panel.transform) })
                typeof(InAppObjectsScaler).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scaler, value);
            // Four coin-pack buttons in the grid, with no listeners.
            for (int i = 1; i <= 4; i++) Button("CoinsPack" + i, grid.transform);
            // The video menu is built before the button that opens it.
            var video = m.videoForCoins = MenuGo("VideoForCoinsMenu");
            Btn("WatchVideoButton", inApp.transform, manager, "ShowMenu", video);
            // Back calls the price component already added to this menu.
            Btn("InAppBack", inApp.transform, inApp.GetComponent<SetInAppPricesToButtons>(), "InAppBackButtonAction");
            Tr("videoTitle", "VideoTitle", video.transform);
            Labelled("videoYes", Btn("VideoYes", video.transform, mc, "ShowVideo", true));
            Labelled("videoNo", Btn("VideoNo", video.transform, mc, "ShowVideo", false));

            var wifi = m.turnWiFiOn = MenuGo("TurnWiFiOnMenu");
            Tr("wiFiNetworkCard", "WiFiNetworkCard", wifi.transform);
            Labelled("wifiNetworkButton", Btn("TurnWiFiOn", wifi.transform, mc, "TurnWiFiOnMenuButton"));
            Btn("CloseWiFi", wifi.transform, mc, "CloseWiFiMenu");

            // The character: typed messages, tap to continue, and the quit question's yes and no.
            var black = Image("BlackBackground", canvas.transform, false).gameObject;
            // The black background starts hidden and is handed to the character menu.
            var character = m.character = MenuGo("CharacterMenu");
            var cm = character.Add<CharacterMenu>();
            cm.blackBackground = black;
            cm.gameControllerMenu = mc;
            cm.menuManager = manager;
            cm.nextStepInTutorialButton = Btn("NextStep", character.transform, cm, "CloseCharacterMenu");
            cm.frameText = TextX("FrameText", Holder("Frame", character.transform).transform);
            // The frame text is enlarged from Label's 400 by 80 to 800 by 400.
            cm.frameText.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 400);
            cm.magicParticle = Go("MagicParticle", character.transform).Add<ParticleSystem>();
            cm.skipText = Btn("SkipText", character.transform, cm, "SkipText").gameObject;
            TextX("SkipLabel", cm.skipText.transform);
            cm.TapToContinueText = TextX("TapToContinue", character.transform).gameObject;
            cm.yesNoButtons = Holder("YesNo", character.transform, false);
            // The quit question passes 0 for yes and 1 for no.
            Labelled("quitYes", Btn("QuitYes", cm.yesNoButtons.transform, cm, "QuitGameButton", 0));
            Labelled("quitNo", Btn("QuitNo", cm.yesNoButtons.transform, cm, "QuitGameButton", 1));

            // RewardVideoManager finds this by name to show the coins a video gave.
            var coinsWin = Holder("AnimationHolder", Holder("Coins Win", canvas.transform).transform);
            // The coins-win holder gets a bare animator and one text.
            coinsWin.Animator();
            TextX("Text", coinsWin.transform);

            // The event system and the camera come last, and the camera keeps the default size of
            // 5.
            Go("EventSystem").Add<UnityEngine.EventSystems.EventSystem>();
            MainCamera();
        }
    }
}
