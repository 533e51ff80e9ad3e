/*
 * Exposes read-only device facts from Unity: the streaming assets folder, whether asset caching is
 * still starting up, and the current screen orientation.
 */
using UnityEngine;

namespace ZENVITEC 
{
    public static class Device
    {
        public static string deviceLocalDirectory
        {
            get {
                return Application.streamingAssetsPath;
            }
        }

        public static bool isCachingNotReady
        {
            // True only while caching is enabled but not yet ready, so a disabled cache never
            // reports as waiting.
            get { return Caching.enabled && !Caching.ready; }
        }

        public static ScreenSizeType screenSizeType
        {
            get 
            {
                // A square screen, such as 1080 by 1080, counts as Portrait.
                return (Screen.height < Screen.width) ? ScreenSizeType.Landscape : ScreenSizeType.Portrait;
            }
        }
    }

    public enum ScreenSizeType { Landscape, Portrait }
}
