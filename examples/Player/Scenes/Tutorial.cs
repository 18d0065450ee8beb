// The "Tutorial" scene.
namespace Player
{
    public static partial class Scenes
    {
        static void Tutorial()
        {
        }
    }
}
