/*
 * Holds three daily-mission slots, any of which may be empty.
 */
using UnityEngine;
using System.Collections.Generic;

using Zendanor.Core;
using Zendanor.Constants;


namespace Zendanor
{
    public class DailyMissionsPack
    {
        public GameTask taskFromSlot1;
        public GameTask taskFromSlot2;
        public GameTask taskFromSlot3;

        public DailyMissionsPack() { }

        /// <summary>
        /// Only filled slots are returned, in slot order: if only slots 2 and 3 are filled, the
        /// list has two elements.
        /// </summary>
        public List<GameTask> ToList()
        {
            var result = new List<GameTask>();
            if (taskFromSlot1 != null)
                result.Add(taskFromSlot1);
            if (taskFromSlot2 != null)
                result.Add(taskFromSlot2);
            if (taskFromSlot3 != null)
                result.Add(taskFromSlot3);
            return result;
        }

        public void ResetSlots()
        {
            // All three slots are cleared, so ToList returns an empty list until they are filled
            // again.
            taskFromSlot1 = null;
            taskFromSlot2 = null;
            taskFromSlot3 = null;
        }
    }
}
