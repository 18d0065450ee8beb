// Build index 0, the splash, and build index 1, the managers kept across scenes.
using Lanredor;
using Lanredor.Network;
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The splash clip's length: its event calls SplashLoader.LoadNextScene at the end.</summary>
        const float SplashSeconds = 2;

        static void Splash()
        {
            var splash = Go("Splash");
            splash.Add<SplashLoader>();
            // The interpolated spec reads "enable@2=LoadNextScene", so the event fires at
            // SplashSeconds.
            splash.Animator($"enable@{SplashSeconds}=LoadNextScene");
        }

        static void Managers()
        {
            var settings = Go("GeneralSettings");
            settings.Add<GeneralSettings>();
            // Debug mode follows the game's Debug option.
            settings.Add<Variables>().isDebugMode = Game.Options.Debug;
            settings.With<FontManager>(f => { f.normalFonts = Fonts; f.thaiFonts = ThaiFonts; });
            settings.Add<LogCollector>();
            // Offline, pingIps is an empty array and no address is listed; otherwise it holds the
            // one configured address.
            settings.Add<NetworkInformations>().pingIps = Game.Options.Offline ? new string[0] : new[] { Game.Options.PingAddress };

            Go("LanguageManager").Add<LanguageManager>();
            var assets = Go("AssetsController");
            assets.tag = "AssetsController";
            assets.Add<AssetsController>();
            Go("BannerAndInterstital").Add<BannerAndInterstital>();
            Go("RewardVideoManager").Add<RewardVideoManager>();

            var sounds = Go("SoundManager");
            var manager = sounds.Add<SoundManager>();
            // Each public AudioSource field of SoundManager gets its own child object named after
            // the field, and the new source is written back into that field on the manager.
            foreach (var field in typeof(SoundManager).GetFields())
                if (field.FieldType == typeof(AudioSource))
                {
                    var source = Go(field.Name, sounds.transform).Add<AudioSource>();
                    // A field whose name starts with "soundBackground" gets a 60-second looping
                    // clip; every other field gets a 1-second clip that plays once.
                    source.clip = Clip(field.Name, field.Name.StartsWith("soundBackground") ? 60 : 1);
                    source.loop = field.Name.StartsWith("soundBackground");
                    field.SetValue(manager, source);
                }
        }
    }
}
