// Stand-in for the project's Commons.Scripts.ZoomUtil helper (pinch-zoom input), which lives outside src.
namespace Commons.Scripts
{
    public static class ZoomUtil
    {
        /// <summary>
        /// How much the distance between two touches changed since the last frame. The stand-in has no touch
        /// input, so there is never a pinch.
        /// </summary>
        public static float GetTouchDeltaMagnitude()
        {
            return 0f;
        }
    }
}
