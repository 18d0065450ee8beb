// Start and progress and the sound switches, from the splash through the managers' scene.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// These tests start games in fresh data folders and check what is saved, counted and switched
    /// at start.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartWritesDefaultsAndCountsStarts()
        {
            var p = new Play();
            // Three seconds take a first start from the splash to the Menu scene.
            p.Do("wait 3");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal(250, GeneralSettings.coins);
            Assert.Equal(1, GeneralSettings.numberOfAppStarts);
            // Levels 1, 11 and 31 start unlocked, while level 2 does not.
            Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { 1, 2, 11, 31 }.Select(l => PlayerPrefs.GetInt("unlockedLevel" + l)));
            // A completed version read gives the character '0' for both versions.
            Assert.Equal('0', GeneralSettings.scenesVersionFromNet);
            Assert.Equal('0', GeneralSettings.crossPromoVersionFromNet);

            p.Restart().Do("wait 3");
            // The count does not grow while the tutorial flag is unset. Once the flag is saved,
            // the next start counts as the second.
            Assert.Equal(1, GeneralSettings.numberOfAppStarts);
            PlayerPrefs.SetInt(GeneralSettings.isTutorialString, 1);
            p.Restart().Do("wait 3");
            Assert.Equal(2, GeneralSettings.numberOfAppStarts);
        }

        [Fact]
        public void OfflineStartCannotReadTheVersions()
        {
            new Play(offline: true).Do("wait 3");
            // Without a network the versions read as '*', yet the versions file is still marked as
            // downloaded.
            Assert.Equal('*', GeneralSettings.scenesVersionFromNet);
            Assert.True(GeneralSettings.versionsFileDownloaded);
        }

        [Fact]
        public void DebugModeUnlocksEverything()
        {
            var p = new Play(debug: true);
            p.Do("wait 3");
            Assert.All(Variables.isLevelUnlocked, v => Assert.Equal(1, v));
            Assert.All(Variables.isWorldUnlocked, v => Assert.Equal(1, v));
            var settings = GameObject.Find("GeneralSettings");
            // Debug mode adds the frame counter and the log component to the GeneralSettings
            // object.
            Assert.NotNull(settings.GetComponent<HUDFPS>());
            Assert.NotNull(settings.GetComponent<MyLog>());

            // Restart keeps the debug option, so the next start shows debug mode's 10000 coins.
            p.Restart().Do("wait 3");
            Assert.Equal(10000, GeneralSettings.coins);
        }

        [Fact]
        public void DebugCallsAreKeptAfterARestart()
        {
            var p = new Play();
            // The final wait gives the debug calls time to save before the restart.
            p.Do("wait 3", "call GeneralSettings.UnlockLevel 12", "call GeneralSettings.SetCoins 777", "wait 1");
            p.Restart().Do("wait 3");
            Assert.Equal(Enumerable.Repeat(1, 13), Variables.isLevelUnlocked.Take(13));
            Assert.Equal(0, Variables.isLevelUnlocked[13]);
            // Thirteen unlocked levels split as 10 in the first world and 3 in the second, and
            // each later world has its one start level.
            Assert.Equal(new[] { 10, 3, 1, 1 }, GeneralSettings.numberOfUnlockedLevelsInWorld);
            Assert.Equal(5, GeneralSettings.starsWonInLevel[12]);
            Assert.Equal(777, GeneralSettings.coins);

            // ResetPlayerPrefs brings back the first-start coins and locks level 2 again.
            p.Do("call GeneralSettings.ResetPlayerPrefs", "wait 1");
            p.Restart().Do("wait 3");
            Assert.Equal(250, GeneralSettings.coins);
            Assert.Equal(0, Variables.isLevelUnlocked[1]);
        }

        [Fact]
        public void PausesWriteAtMostFiveSessionLogsAndQuitSchedulesTheNotification()
        {
            var p = new Play();
            p.Do("wait 3");
            // Eight pauses each write a log, yet only five files are kept.
            for (int i = 0; i < 8; i++) p.Do("pause", "resume");
            var logs = Directory.GetFiles(Path.Combine(p.Options.Data, "persistent", "Logs"));
            Assert.Equal(5, logs.Length);
            Assert.Contains("SESSION STARTED", File.ReadAllText(logs[0]));

            // Quit schedules the notification, and the notifications switch reads as on.
            Assert.Contains("[Ads] schedule notification", p.Do("quit"));
            Assert.Equal(1, PlayerPrefs.GetInt(GeneralSettings.showNotificationsString));
        }

        [Fact]
        public void EveryPauseWritesTheNextSessionLogAndDropsTheOldest()
        {
            var data = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
            var logs = Directory.CreateDirectory(Path.Combine(data, "persistent", "Logs")).FullName;
            // The logs numbered 95 to 99 are seeded before the game starts.
            foreach (var n in Enumerable.Range(95, 5)) File.WriteAllText(Path.Combine(logs, $"Log {n}.txt"), "");
            var p = new Play(data: data);
            p.Do("wait 4", "pause");
            // The pause writes the number after the highest one, 100.
            Assert.True(File.Exists(Path.Combine(logs, "Log 100.txt")));
            p.Do("resume");
            // By resume the oldest log, 95, is gone, leaving 96 to 100.
            Assert.Equal(Enumerable.Range(96, 5), Directory.GetFiles(logs).Select(f => int.Parse(Path.GetFileNameWithoutExtension(f).Split(' ')[1])).OrderBy(n => n));
        }

        [Fact]
        public void NetworkCheckTellsItsObservers()
        {
            var online = new Play();
            online.Do("wait 3", "call Lanredor.Network.NetworkInformations.StartCheckInternetReachabilityCoroutine");
            // The online check runs on a ping thread, so WaitFor gives it real time. The offline
            // result below arrives within the same Do.
            Assert.True(online.WaitFor("[Ads] network reachable"));
            Assert.Null(GameObject.Find("WifiIcon"));
            // A pause and resume runs the check again.
            online.Do("pause", "resume");
            Assert.True(online.WaitFor("[Ads] network reachable"));
            var offline = new Play(offline: true);
            Assert.Contains("[Ads] network unreachable", offline.Do("wait 3", "call Lanredor.Network.NetworkInformations.StartCheckInternetReachabilityCoroutine"));
            Assert.NotNull(GameObject.Find("WifiIcon"));
        }

        [Fact]
        public void EverySoundRespectsItsSwitch()
        {
            // The reflection collects every public parameterless method declared on SoundManager
            // whose name lacks "Stop", and builds a call command for each.
            var plays = typeof(SoundManager).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => m.GetParameters().Length == 0 && !m.Name.Contains("Stop")).Select(m => "call SoundManager." + m.Name).ToArray();
            var p = new Play();
            p.Do("wait 3");
            p.Do(plays);
            var sources = SoundManager.Instance.GetComponentsInChildren<AudioSource>();
            Assert.Contains(sources, s => s.isPlaying && s.name == "soundClick");
            Assert.Contains(sources, s => s.isPlaying && s.name == "soundBackgroundGameplay");

            // The restart reads both switches as off, so the same calls must leave every source
            // silent.
            PlayerPrefs.SetInt("soundOnOff", 0);
            PlayerPrefs.SetInt("musicOnOff", 0);
            p = p.Restart();
            p.Do("wait 3");
            p.Do(plays);
            Assert.DoesNotContain(SoundManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
        }
    }
}
