/*
 * Holds three tables of ad weights keyed by string, for banners, full-screen ads and full-screen
 * priority; the constructor creates all three empty.
 */
using System.Collections.Generic;

namespace Zendanor {
    public class ADSDistribution {
        public Dictionary<string, float> banners;
        public Dictionary<string, float> fullscreen;
        public Dictionary<string, float> fullscreen_priority;

        public ADSDistribution() {
            banners = new Dictionary<string, float>();
            fullscreen = new Dictionary<string, float>();
            fullscreen_priority = new Dictionary<string, float>();
        }
    }
}
