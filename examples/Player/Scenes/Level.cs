// The "Loading" and "Level" scenes and the SceneHolderN prefabs served as asset bundles.
namespace Player
{
    public static partial class Scenes
    {
        static void Loading()
        {
        }

        static void Level()
        {
        }

        static void RegisterSceneHolders()
        {
        }
    }
}
