// The "Menu" scene.
namespace Player
{
    public static partial class Scenes
    {
        static void Menu()
        {
        }
    }
}
