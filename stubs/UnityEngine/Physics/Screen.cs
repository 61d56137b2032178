// Stand-in for Unity's Screen (no Unity on this machine): the screen size in pixels, which the
// host or a test may set (1920 x 1080 unless they do).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
