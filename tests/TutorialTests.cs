// The first-run tutorial: its phases, each opened by the tutorial menu, then the high score and back to the menu.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// Close dismisses the tutorial menu by a direct call; each phase is entered by sending it
        /// and then doing that phase's taps or gestures.
        /// </summary>
        const string Close = "call GameControllerTutorial.CloseTutorialMenu";
        /// <summary>
        /// Open reaches the first phase straight from the Tutorial scene: wait, load the scene,
        /// wait, dismiss the first menu, then wait again.
        /// </summary>
        static readonly string[] Open = { "wait 3", "call UnityEngine.SceneManagement.SceneManager.LoadScene Tutorial", "wait 1", Close, "wait 1" };

        /// <summary>
        /// Listed reports whether the named object's Collider2D is enabled, and throws if no object
        /// has that name.
        /// </summary>
        static bool Listed(string name) => GameObject.Find(name).GetComponent<Collider2D>().enabled;

        [Fact]
        public void FirstRunTutorialTeachesEachPhaseThenReturnsToTheMenu()
        {
            var p = new Play();
            // On a first run, the start button ends at the tutorial menu. Once the tutorial flag
            // is saved, the same steps in a restarted play stay on Menu.
            Assert.Contains("menu: TutorialMenu", p.Do("wait 3", "call MenuController.LogoHolderStartBtn", "wait 5", "show"));
            Assert.Contains("menu: TutorialMenu", p.Do(Close, "tap Apple", "tap Book", "tap Clock", "wait 1", "show"));

            // In the hint phase, a hint tap names Lamp, places the Hint object on the Lamp, and
            // leaves 200 coins.
            var output = p.Do(Close, "tap HintButton", "show");
            Assert.Contains("Item1Text: Lamp", output);
            Assert.Contains("coins: 200", output);
            Assert.Equal(GameObject.Find("Lamp").transform.position, GameObject.Find("Hint").transform.position);

            // Tapping Lamp ends the hint phase, and pinching in then shrinks orthographicSize from
            // 5.1 to 2.5.
            p.Do("tap Lamp", "wait 1", Close, "wait 1", "pinch in", "wait 1");
            var camera = Camera.main;
            Assert.Equal(2.5f, camera.orthographicSize);
            Assert.Contains("menu: TutorialMenu", p.Do("show"));

            // Dragging by 200, 300 moves the camera to negative x and y, opposite to the drag.
            p.Do(Close, "wait 1", "drag 200 300", "wait 1");
            Assert.True(camera.transform.position.x < 0 && camera.transform.position.y < 0);
            Assert.Contains("menu: TutorialMenu", p.Do("show"));

            // Pinching out restores size 5.1 and recentres the camera at (0, 0, -10).
            p.Do(Close, "wait 1", "pinch out", "wait 1");
            Assert.Equal(5.1f, camera.orthographicSize);
            Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);

            // Finding Key and Cup ends the tutorial, and after six seconds the high score menu
            // shows 10,000 points.
            output = p.Do(Close, "wait 1", "tap Key", "tap Cup", "wait 6", "show");
            Assert.Contains("menu: HighScoreMenu", output);
            Assert.Contains("PointsWonText: Points won: 10,000", output);

            p.Do("tap ContinueButton", "wait 5");
            Assert.Equal(1, PlayerPrefs.GetInt(GeneralSettings.isTutorialString));
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);

            p.Restart().Do("wait 3", "call MenuController.LogoHolderStartBtn", "wait 5");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// A wrong tap on Key spawns a WrongAnswer clone and disables Key's collider. The next
        /// correct find clears both the hint and the marker.
        /// </summary>
        [Fact]
        public void WrongTapShowsAMarkerAndEndsTheComboAndTheHint()
        {
            var p = new Play();
            p.Do(Open);
            p.Do("tap Apple", "tap Key");
            Assert.NotNull(GameObject.Find("WrongAnswer(Clone)"));
            Assert.False(Listed("Key"));

            p.Do("tap HintButton");
            Assert.NotNull(GameObject.Find("Hint"));
            p.Do("tap Key", "tap Clock", "wait 1");
            Assert.Null(GameObject.Find("Hint"));
            Assert.Null(GameObject.Find("WrongAnswer(Clone)"));
            // Apple and Clock are found with the wrong tap between them.
            Assert.Equal(2000, GeneralSettings.pointsSum);
        }

        [Fact]
        public void CameraStepsWaitForTheirPhase()
        {
            var p = new Play();
            p.Do(Open);
            // A pinch and a drag sent during the first phase are ignored: the menu stays Gameplay
            // and the size stays 5.1.
            Assert.Contains("menu: GameplayMenu", p.Do("pinch in", "drag 200 300", Close, "wait 1", "show"));
            Assert.Equal(5.1f, Camera.main.orthographicSize);

            p.Do("tap Apple", "tap Book", "tap Clock", "wait 1", Close, "wait 1", "tap Lamp", "wait 1");
            Assert.Contains("menu: TutorialMenu", p.Do("show"));

            // During the pinch phase, a drag leaves the camera centred and a tap leaves Key
            // listed.
            p.Do(Close, "wait 1", "drag 200 300", "tap Key", "wait 1");
            Assert.Contains("menu: GameplayMenu", p.Do("show"));
            Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
            Assert.True(Listed("Key"));

            p.Do("pinch in", "wait 1");
            Assert.Equal(2.5f, Camera.main.orthographicSize);
            Assert.Contains("menu: TutorialMenu", p.Do("show"));
        }
    }
}
