/*
 * Groups the menu scene's translatable texts, single labels and per-world/per-level lists, into one
 * serialized field that SetLanguageInMenu fills in the chosen language.
 */
using System;
using System.Collections.Generic;

namespace Lanredor.MenuScene
{
    /// <summary>
    /// Serializable lets Unity store this plain class as a nested field of a component and show it
    /// in the Inspector.
    /// </summary>
    [Serializable]
    public class TextsToTranslate
    {
        public TextExtender hiddenObject, gameName, startButton, freeSimilarGames;
        /// <summary>
        /// Each list is indexed by world; the level lists below are indexed by level.
        /// </summary>
        public List<TextExtender> worldLabelTexts, playButtonsWorld, lockTextsWorld;
        public List<TextExtender> levelLabelTexts, playButtonsLevel, lockTextsLevel, pointsToNextStars;
        /// <summary>
        /// These are 26 language labels, as many as LanguageManager's lng strings but in another
        /// order, so pair them by name rather than by position.
        /// </summary>
        public TextExtender US, French, German, Russian, Italian, Spanish, Portuguese, Turkish, Polish, Serbian,
            Danish, Greek, Indonesian, Japanese, Korean, Malay, Dutch, Norwegian, Thai, Vietnamese, Chinese,
            Finnish, Swedish, Arabic, Hindi, Slovak;
        public TextExtender selectYourLanguage;
        public TextExtender rateBtn, rateThisApp, thanksForRating, remindLater;
        public TextExtender wiFiNetworkCard, wifiNetworkButton;
        /// <summary>
        /// LanguageManager has separate ON and OFF notification texts, but there is only one label
        /// here.
        /// </summary>
        public TextExtender moreSimilarGames, settings, languageBtn, notificationsButton;
        public TextExtender supportButton, supportMenuTitle, subject, privacyPolicy, privacyPolicyDescription,
            email, details, submite, cancel;
        public TextExtender quitYes, quitNo;
        public TextExtender videoTitle, videoYes, videoNo;
    }
}
