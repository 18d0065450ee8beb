// The event channel and hidden-object events in the Sandbox scene, the small components in the game's scenes,
// HelperClass and FastSample and the share intent.
using System;
using System.Collections.Generic;
using System.Linq;
using EngineHost;
using Lanredor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own Play, drives it with script lines such as wait, tap and call, and
    /// reads the printed output that Do returns as one string.
    /// </summary>
    public class ComponentTests
    {
        const string LoadSandbox = "call UnityEngine.SceneManagement.SceneManager.LoadScene Sandbox";

        /// <summary>
        /// Waits 3 seconds first, then loads Sandbox and lets 0.1 s of game time pass before the
        /// test reads the scene's objects.
        /// </summary>
        static Play Sandbox()
        {
            var p = new Play();
            p.Do("wait 3", LoadSandbox, "wait 0.1");
            return p;
        }

        [Fact]
        public void PlayerEventsReachTheListenersText()
        {
            var p = Sandbox();
            var text = GameObject.Find("MessageText").GetComponent<Text>();
            // The shot event is raised by a call and the other two by the scene's buttons, so each
            // event's text and colour is checked on the same MessageText.
            p.Do("call PlayerController.PlayerShootedEvent");
            Assert.Equal(("YOU ARE SHOOTED", Color.yellow), (text.text, text.color));
            p.Do("tap AliveButton");
            Assert.Equal(("YOU ARE ALIVE", Color.green), (text.text, text.color));
            p.Do("tap DeadButton");
            Assert.Equal(("YOU ARE DEAD", Color.red), (text.text, text.color));
            // A tap on the portrait ends in the shot message again, the same text the called event
            // produced.
            p.Do("tap PlayerPortrait");
            Assert.Equal("YOU ARE SHOOTED", text.text);

            // With the dead listener disabled, the dead event must leave the text as it was, so a
            // disabled GameEventListener receives nothing.
            GameObject.Find("PlayerDeadListener").GetComponent<GameEventListener>().enabled = false;
            p.Do("call PlayerController.PlayerDeadEvent");
            Assert.Equal("YOU ARE SHOOTED", text.text);
        }

        [Fact]
        public void TapOnAnEnabledHiddenObjectRaisesTheFoundEvent()
        {
            var p = Sandbox();
            // Hidden(true) lists the Object_ objects with an enabled Collider2D and Hidden(false)
            // those with a disabled one; an Object_ object without a Collider2D would make this
            // throw.
            GameObject[] Hidden(bool on) => Host.AllObjects().Where(g => g.name.StartsWith("Object_") && g.GetComponent<Collider2D>().enabled == on).ToArray();
            // The check runs before each reload, so ten loads are checked and the reload after the
            // last check is not; the count of three must hold on every one of them.
            for (int i = 0; i < 10; i++, p.Do(LoadSandbox, "wait 0.1")) Assert.Equal(3, Hidden(true).Length);

            var found = Hidden(true)[0];
            // Neither a tap on a disabled object nor a tap on the empty point 540,1800 may log the
            // found line or start an animation.
            var missed = p.Do("tap " + Hidden(false)[0].name, "tap 540 1800");
            Assert.DoesNotContain("Pronadjen", missed);
            Assert.DoesNotContain("Animation play", missed);

            var hit = p.Do("tap " + found.name);
            Assert.Contains("Pronadjen: " + found.name, hit);
            // After one find, no Object_ collider stays enabled, so a find also disables the other
            // enabled objects.
            Assert.Empty(Hidden(true));
            Assert.True(found.transform.Find("Animation").GetComponent<Animation>().isPlaying);
            Assert.True(GameObject.Find("FoundStars").GetComponent<Animation>().isPlaying);
        }

        /// <summary>The menu's logo screen, the tutorial played.</summary>
        static Play Started()
        {
            var p = new Play();
            p.Do("wait 3");
            // This is set after the 3 s wait, so it affects only what runs afterwards, such as
            // LevelTests' LoadLevel 1, which reaches the Tutorial scene when it is not set.
            GeneralSettings.isTutorial = 1;
            return p;
        }

        /// <summary>
        /// Returns the first object with that name and throws InvalidOperationException when none
        /// exists.
        /// </summary>
        static GameObject Any(string name) => Host.AllObjects().First(g => g.name == name);

        [Fact]
        public void MenuTextScalerAndInAppScaler()
        {
            var p = Started();
            var labels = Host.AllObjects().Where(g => g.name == "WorldLabel").ToArray();
            ((RectTransform)labels[0].transform).sizeDelta = new Vector2(1000, 80);
            // The first label is widened to 1000 before the start button runs; the widened label
            // must end at size 16 and the untouched second one at 40.
            p.Do("call MenuController.LogoHolderStartBtn", "wait 0.1");
            Assert.Equal(16, labels[0].GetComponent<Text>().fontSize);
            Assert.Equal(40, labels[1].GetComponent<Text>().fontSize);

            p.Do("tap CoinsButton", "wait 0.1");
            // The expected cell width is 1000 minus three 20-unit gaps, shared by 3.4 cells: (1000
            // - 60) / 3.4 ≈ 276.47, compared to two decimals.
            float cell = (1000 - 20 * 3) / 3.4f;
            Assert.Equal(cell, Any("Packs").GetComponent<GridLayoutGroup>().cellSize.x, 2);
        }

        [Fact]
        public void ShareSendsTheMessageAndStoreLinkOnce()
        {
            var p = Started();
            // ShareButton is tapped twice, yet the chooser line must appear only once, so the
            // second tap starts no second share.
            var o = p.Do("call MenuController.LogoHolderStartBtn", "wait 1", "tap SettingsButton", "wait 1", "tap ShareButton", "tap ShareButton", "wait 1.1");
            Assert.Contains("putExtra(EXTRA_TEXT, Find the hidden objects with me!)", o);
            // The second extra text is the message followed by the store address, built from the
            // package name and a referrer query.
            Assert.Contains("putExtra(EXTRA_TEXT, Find the hidden objects with me! https://play.google.com/store/apps/details?id=" + AndroidNativeFunctions.PackageName + "&referrer=utm_source%3DButton%26utm_campaign%3DSHARE)", o);
            Assert.Single(o.Split('\n'), l => l.Contains("createChooser(android.content.Intent, Share)"));
            Assert.Contains("currentActivity.startActivity", o);
            // Sharing also leaves showSplash false.
            Assert.False(GeneralSettings.showSplash);
        }

        [Fact]
        public void LevelBackgroundWaterLeavesAndOrder()
        {
            var p = Started();
            p.Do("call MenuController.LoadLevel 0");
            // Steps up to 500 frames until Leaves exists; start is read after that, so the timings
            // below count from the frame the level's objects appeared.
            for (int i = 0; i < 500 && GameObject.Find("Leaves") == null; i++) Host.Step();
            float start = Time.time;
            var leaves = GameObject.Find("Leaves").GetComponent<ParticleSystem>();
            var water = GameObject.Find("Water").GetComponent<Renderer>().material;
            var foreground = GameObject.Find("Foreground").GetComponent<Renderer>();
            var offsets = new List<float>();
            // Until steps frames until the leaves' playing state equals the asked one or 30 s
            // pass, records the water texture's x offset each frame, and returns the seconds since
            // start.
            float Until(bool playing) { while (leaves.isPlaying != playing && Time.time < start + 30) { Host.Step(); offsets.Add(water.GetTextureOffset("_MainTex").x); } return Time.time - start; }

            // The leaves start about 5 s in, stop, then start again about 20 s in; each time is
            // checked to one decimal.
            Assert.Equal(5, Until(true), 1);
            Until(false);
            Assert.Equal(20, Until(true), 1);
            Assert.Equal(("Background", 100), (foreground.sortingLayerName, foreground.sortingOrder));
            // Two neighbouring frames differ by 0.5 × deltaTime, so the water offset moves 0.5 a
            // second.
            Assert.Equal(0.5f * Time.deltaTime, offsets[1] - offsets[0], 4);
            Assert.InRange(offsets.Max(), 0.9f, 1);
            // A wrap is a frame whose offset drops below the one before; at 0.5 a second with a
            // peak between 0.9 and 1, the offset climbs from 0 to 1 in 2 s and starts over.
            var wraps = Enumerable.Range(1, offsets.Count - 1).Where(i => offsets[i] < offsets[i - 1]).ToList();
            Assert.True(wraps.Count >= 9);
            // Skip(1) with index i pairs each wrap with the one before it; for example, wraps at
            // frames 100 and 160 at a deltaTime of 1/30 give 60 × 1/30 = 2 s.
            Assert.All(wraps.Skip(1).Select((w, i) => (w - wraps[i]) * Time.deltaTime), seconds => Assert.Equal(2, seconds, 1));
        }

        [Fact]
        public void LevelPoolMarkersHideAndTheHintClipEvents()
        {
            var p = Started();
            // Game 2 is chosen because, per LevelTests' Menu, only game 1 has a dialogue.
            GeneralSettings.gameNumberInLevel[0] = 2;
            p.Do("call MenuController.LoadLevel 0");
            // Waits in 0.1 s steps, up to 100 of them, until the Level scene is active and play
            // has begun.
            for (int i = 0; i < 100 && !(SceneManager.GetActiveScene().name == "Level" && Variables.startGame); i++) p.Do("wait 0.1");
            var pool = Any("WrongAnswers").transform;
            GameObject[] Shown() => GameObject.FindGameObjectsWithTag("WrongAnswer");

            // A tap on the screen centre hits no object and shows one WrongAnswer marker.
            p.Do("tap 540 960");
            Assert.Single(Shown());
            // A second miss 0.4 s later still leaves exactly one marker shown, and 0.4 s after
            // that none remain.
            p.Do("wait 0.4", "tap 540 960");
            Assert.Single(Shown());
            p.Do("wait 0.4");
            Assert.Empty(Shown());
            // Five children are still under WrongAnswers after the markers hide, so the hidden
            // markers stay in the pool.
            Assert.Equal(5, pool.childCount);

            // Nothing here gives the level coins, so after 0.9 s the lost-coins animator must be
            // in BuyHintsEmpty.
            p.Do("tap HintButton", "wait 0.2");
            Assert.True(SoundManager.Instance.soundHint.isPlaying);
            p.Do("wait 0.9");
            Assert.True(Any("LostCoinsAnimation").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BuyHintsEmpty"));
        }

        [Fact]
        public void TutorialHintHidesItselfAfterFiveSeconds()
        {
            var p = new Play();
            // The hint is tapped and 4.9 s pass; the hint must still exist just before five
            // seconds and be inactive 0.2 s later.
            p.Do("wait 3", "call UnityEngine.SceneManagement.SceneManager.LoadScene Tutorial", "wait 1", "call GameControllerTutorial.CloseTutorialMenu", "wait 1", "tap HintButton", "wait 4.9");
            var hint = GameObject.Find("Hint");
            Assert.NotNull(hint);
            p.Do("wait 0.2");
            Assert.False(hint.activeSelf);
        }

        [Fact]
        public void HelperStringExtensionsAndRemoveAt()
        {
            Assert.True("Object_Cup".StartsWithExtension("Object_"));
            Assert.False("Obj".StartsWithExtension("Object_"));
            // An empty prefix gives false here, while ContainsExtension with an empty value gives
            // true.
            Assert.False("Cup".StartsWithExtension(""));
            // The second argument is where matching starts: "cd" matches "xxcd" only from index 2.
            Assert.True("xxcd".StartsWithExtension("cd", 2));
            Assert.True("Level 3.unity3d".EndsWithExtension(".unity3d"));
            Assert.False("Level 3.txt".EndsWithExtension(".unity3d"));
            Assert.True("hidden_cup".ContainsExtension("n_c"));
            // "aab" holds "ab" only from index 1, after a partial match at index 0, so the search
            // must resume past a failed partial match.
            Assert.True("aab".ContainsExtension("ab"));
            Assert.True("cup".ContainsExtension(""));
            // "cp" is not a run of neighbouring characters in "cup", so a scattered match does not
            // count.
            Assert.False("cup".ContainsExtension("cp"));
            Assert.False("".ContainsExtension("c"));

            var a = new[] { 1, 2, 3 };
            // The same array a feeds all three calls, and each result matches the original three
            // items, so RemoveAt returns a new array and leaves a unchanged.
            Assert.Equal(new[] { 2, 3 }, a.RemoveAt(0));
            Assert.Equal(new[] { 1, 3 }, a.RemoveAt(1));
            Assert.Equal(new[] { 1, 2 }, a.RemoveAt(2));
        }

        [Fact]
        public void FastSampleDrawsByWeight()
        {
            // Weights 1 and 3 give index 0 a chance of 1 / (1 + 3) = 0.25; over 20000 draws its
            // share must fall between 0.22 and 0.28.
            var sample = new FastSample(1, 3);
            var draws = Enumerable.Range(0, 20000).Select(_ => sample.Next()).ToList();
            Assert.All(draws, d => Assert.InRange(d, 0, 1));
            Assert.InRange(draws.Count(d => d == 0) / 20000.0, 0.22, 0.28);
        }
    }
}
