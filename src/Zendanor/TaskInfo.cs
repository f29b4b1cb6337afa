/*
 * Holds serializable data for game tasks. A TaskCondition stores the event key as both an enum and
 * a string; both constructors keep the two in step. It also stores optional parameters, a value, a
 * required count and a done count. TaskAwards stores cookie and crystal amounts.
 */
using UnityEngine;
using System;

using CytaVan.Core;

using Zendanor.Data;
using Zendanor.Core;
using Zendanor.Constants;


namespace Zendanor
{
    [Serializable]
    public class TaskCondition
    {
        public string keyName;

        public object parameters;

        /// <summary>
        /// The initializers match the parameterless constructor. Value and count default to 1, and
        /// countDone starts at 0.
        /// </summary>
        public int value = 1;

        public int count = 1;

        public int countDone;

        public GameTaskKeys keyNameEnum;

        public TaskCondition()
        {
            keyName = GameTaskKeys.NONE.ToString();
            parameters = null;
            value = 1;
            count = 1;
            keyNameEnum = GameTaskKeys.NONE;
        }

        public TaskCondition(GameTaskKeys key, object parameters, int value, int count)
        {
            keyName = key.ToString();
            this.parameters = parameters;
            this.value = value;
            this.count = count;
            keyNameEnum = key;
        }

        public override string ToString()
        {
            // Only the key and the counts are shown, for example "[TaskCondition key = BUY_DOLL,
            // count = 1, countDone = 0]".
            return string.Format("[TaskCondition key = {0}, count = {1}, countDone = {2}]", keyNameEnum, count, countDone);
        }
    }

    [Serializable]
    public class TaskAwards
    {
        public int cookies;

        public int crystals;

        public TaskAwards()
        {
            cookies = 0;
            crystals = 0;
        }

        public TaskAwards(int cookies, int crystals)
        {
            this.cookies = cookies;
            this.crystals = crystals;
        }

        public override string ToString()
        {
            // It prints cookies then crystals, so 5 cookies and 0 crystals give "[5, 0]".
            return string.Format("[{0}, {1}]", cookies, crystals);
        }
    }
}
