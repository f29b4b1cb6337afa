/*
 * A part of the game that PlayerLevelManager tells about a level up: it names what the level
 * unlocks and then unlocks it.
 */
using System.Collections.Generic;

namespace Zendanor
{
    public interface ILevelUpClient
    {
        /// <summary>
        /// Names of the items the level unlocks, or null for none.
        /// </summary>
        List<string> GetItemFromLevel(int level);

        void ActivateItemFromLevel(int level);
    }
}
