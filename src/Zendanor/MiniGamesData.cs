/*
 * Serializable list of MiniGameInfo records, created empty so callers can add to it at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zendanor
{
    [Serializable]
    public class MiniGamesData
    {
        public List<MiniGameInfo> miniGamesInfo;
        
        public MiniGamesData()
        {
            miniGamesInfo = new List<MiniGameInfo>();
        }
    }
}
