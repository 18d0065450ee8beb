// The Player's scenes: builders of the objects, hierarchy and references that each scene's scripts read.
// Build index 0 is the splash, 1 the managers kept across scenes; the others are loaded by name.
using EngineHost;

namespace Player
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Splash", 0, Splash);
            Host.RegisterScene("Managers", 1, Managers);
            Host.RegisterScene("Menu", 2, Menu);
            Host.RegisterScene("Loading", 3, Loading);
            Host.RegisterScene("Level", 4, Level);
            Host.RegisterScene("Tutorial", 5, Tutorial);
            Host.RegisterScene("Sandbox", 6, Sandbox);
            RegisterSceneHolders();
        }
    }
}
