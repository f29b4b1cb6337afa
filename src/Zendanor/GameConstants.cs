/*
 * Holds the numeric game settings, one public field per key of the GameConstants JSON config.
 * InsideDataController deserializes it once at startup and exposes it through its gameConstants
 * property. LifeController reads deltaAddLife as the minutes between life refills.
 */
using UnityEngine;
using Zendanor;
using Zendanor.Debugging;

namespace Zendanor
{
    public class GameConstants
    {
        /// <summary>
        /// Count of MINUTES witch are need to restore 1 life
        /// </summary>
        public int deltaAddLife;
        /// <summary>
        /// Count HOURS witch are need to refresh daily missions (from Utc time)
        /// </summary>
        public int timeDailyMissions;

        /// <summary>
        /// Game constants for puzzle
        /// </summary>
        public int mgStartValP;
        public int mgDeltaP;
        /// <summary>
        /// Game constants for balloon run
        /// </summary>
        public int mgStartValBR;
        public int mgDeltaBR;
        /// <summary>
        /// Game constants for wash
        /// </summary>
        public int mgStartValWL;
        public int mgDeltaWL;
        /// <summary>
        /// Game constants for clothes puzzle
        /// </summary>
        public int mgStartValPR;
        public int mgDeltaPR;
        /// <summary>
        /// Game constants for boot drift
        /// </summary>
        public int mgStartValB;
        public int mgDeltaB;

        /// <summary>
        /// Count of ExP for waste 1 cookie to time speedup
        /// </summary>
        public int expForWasteCookie;
        /// <summary>
        /// Count of ExP for waste 1 crystal to time speedup
        /// </summary>
        public int expFortWasteCrystal;

        /// <summary>
        /// The level unlock tasks.
        /// </summary>
        public int levelUnlockTasks;

        /// <summary>
        /// Starts every setting at 0, so a key missing from the config stays 0 after
        /// deserialization. With deltaAddLife left at 0, LifeController schedules each refill at
        /// the latest pending time, or at the current time when none is pending.
        /// </summary>
        public GameConstants()
        {
            deltaAddLife = 0;
            timeDailyMissions = 0;
            mgStartValP = 0;
            mgDeltaP = 0;
            mgStartValBR = 0;
            mgDeltaBR = 0;
            mgStartValWL = 0;
            mgDeltaWL = 0;
            mgStartValPR = 0;
            mgDeltaPR = 0;
            mgStartValB = 0;
            mgDeltaB = 0;
            expForWasteCookie = 0;
            expFortWasteCrystal = 0;
            levelUnlockTasks = 0;
        }
    }
}
