// The "Sandbox" scene: the host's scene for the event-channel components.
namespace Player
{
    public static partial class Scenes
    {
        static void Sandbox()
        {
        }
    }
}
