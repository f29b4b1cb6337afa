/*
 * Migrates saved player data between numbered versions kept in PlayerPrefs. CheckNewVersion reads
 * the stored number, with a missing key counting as 0, runs each step from that number up to the
 * latest in order, and saves the result. OnFirstInit marks a fresh install as already current, so
 * no step runs.
 */
using UnityEngine;
using CytaVan.Core;

namespace Zendanor.Core
{
    public class VersionController : CytaVan.Core.MonoSingleton<VersionController>
    {
        const string CURRENT_VERSION = "CURRENT_VERSION";

        /// <summary>
        /// Raising this needs a matching case in UpdateAppToNextVersion for the previous number.
        /// </summary>
        const int _versionLast = 2;

        int _versionCurrent = 0;

        public void OnFirstInit()
        {
            PlayerPrefs.SetInt(CURRENT_VERSION, _versionLast);
            PlayerPrefs.Save();
        }

        public void CheckNewVersion()
        {
            _versionCurrent = PlayerPrefs.GetInt(CURRENT_VERSION, 0);
            // A stored number at or above the latest is written back unchanged.
            if (_versionCurrent < _versionLast)
            {
                UpdateAppVersion(_versionCurrent, _versionLast);
                _versionCurrent = _versionLast;
            }
            PlayerPrefs.SetInt(CURRENT_VERSION, _versionCurrent);
            PlayerPrefs.Save();
        }

        void UpdateAppVersion(int currentVersion, int lasVersion)
        {
            // Steps run one at a time: a stored 0 runs case 0 and then case 1, while a stored 1
            // runs only case 1.
            for (int i = currentVersion; i < lasVersion; i++)
            {
                UpdateAppToNextVersion(i);
            }
        }

        void UpdateAppToNextVersion(int currentVersion)
        {
            switch (currentVersion)
            {
                case 0:
                    {
                        // Each step records its target version in the player data model before
                        // changing any other data.
                        MonoSingleton<PlayerDataController>.Instance.playerDataModel.SetVersion(1);
                        
                        MonoSingleton<GameTaskController>.Instance.ClearAllTasks();
                        MonoSingleton<GameTaskController>.Instance.LoadTaskInfo(); 

                        MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveAllPuzzleProgress();
                    }
                    break;
                case 1:
                    {
                        MonoSingleton<PlayerDataController>.Instance.playerDataModel.SetVersion(2);

                        MonoSingleton<LifeController>.Instance.FillAllLife();

                        MonoSingleton<InsideDataController>.Instance.insideDataModel.ClearAllActiveTaskInfo();
                        MonoSingleton<InsideDataController>.Instance.insideDataModel.ClearAllCompleteTaskInfo();

                    }
                    break;
            }
        }
    }
}
