/*
 * Holds the per-building camera and doll positions used by cut scenes, references to each
 * cut-scene component, and a shared flag telling whether a scene is playing. Given a task's key
 * and parameters, GetCutSceneBuilding picks the map building a scene should show, and
 * GetBuildingInfo then looks up that building's transforms in the inspector-filled array. Cut
 * scenes such as CutSceneQuitFromMG read this data and set and clear the flag around their run.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.Constants;

namespace Zendanor {
    public class CutScenesManager : MonoBehaviour {

        /// <summary>
        /// NONE is returned when a task maps to no building; the other values pair with entries of
        /// the building info array.
        /// </summary>
        public enum MapBuildingsForCutScene {
            NONE,
            SHOWROOM,
            MGP,
            MGBR,
            MGRP,
            MGWL,
            MGB,
            DECOR
        }
        /// <summary>
        /// Serializable so the array can be filled in the inspector; each entry holds three camera
        /// transforms and three doll transforms for one building.
        /// </summary>
        [System.Serializable]
        public struct CutSceneBuildingInfo {
            public MapBuildingsForCutScene Building;
            public Transform CameraTransform1;
            public Transform CameraTransform2;
            public Transform CameraTransform3;
            public Transform PosDollTransform1;
            public Transform PosDollTransform2;
            public Transform PosDollTransform3;
        }

        /// <summary>
        /// Set to true by a cut scene when it starts and back to false when it finishes; other code
        /// can read it through IsCutScenePlayed.
        /// </summary>
        private bool _isCutScenePlayed = false;

        [SerializeField]
        private CutSceneBuildingInfo[] _buildingInfo;
        [SerializeField]
        private CutSceneBuyDoll _csBuyDoll;
        [SerializeField]
        private CutSceneEnterToGame _csEnterToGame;
        [SerializeField]
        private CutSceneQuitFromMG _csQuitAfterTasks;
        [SerializeField]
        private CutSceneBuyNewGarment _csBuyNewGarment;

        public bool IsCutScenePlayed {
            get { return _isCutScenePlayed; }
            set { _isCutScenePlayed = value; }
        }
        public CutSceneBuildingInfo[] BuildingInfo {
            get { return _buildingInfo; }
        }
        public CutSceneBuyDoll CSBuyDoll {
            get { return _csBuyDoll; }
        }
        public CutSceneEnterToGame CSEnterToGame {
            get { return _csEnterToGame; }
        }
        public CutSceneQuitFromMG CSQuitAfterTasks {
            get { return _csQuitAfterTasks; }
        }
        public CutSceneBuyNewGarment CSBuyNewGarment {
            get { return _csBuyNewGarment; }
        }

        /// <summary>
        /// The parameter's expected type depends on the key, and a different type throws
        /// InvalidCastException at the cast. Puzzle-element, garment and mini-game tasks expect an
        /// int array of at least two items, and full-puzzle tasks expect a boxed int. Any key not
        /// listed returns NONE.
        /// </summary>
        public MapBuildingsForCutScene GetCutSceneBuilding(GameTaskKeys taskKey, object parms) {
            switch (taskKey) {
                case GameTaskKeys.BUILD_PUZZLE_ELEMENT:
                    // The two ints are read from the array, but the answer is always DECOR for
                    // this key.
                    int[] tmpElementObjectSettings = (int[])parms;
                    int tmpElementId = tmpElementObjectSettings[0];
                    int tmpElementObjectId = tmpElementObjectSettings[1];
                    return MapBuildingsForCutScene.DECOR;
                // Full-puzzle tasks break out of the switch and therefore return NONE.
                case GameTaskKeys.BUILD_FULL_PUZZLE:
                    int tmpBuildFullPuzzleId = (int)parms;
                    break;
                case GameTaskKeys.BUY_GARMENT:
                case GameTaskKeys.EQUIP_GARMENT:
                    int[] tmpEquipGarmentSettings = (int[])parms;
                    int tmpASettings = tmpEquipGarmentSettings[0];
                    int tmpBSettings = tmpEquipGarmentSettings[1];
                    return MapBuildingsForCutScene.SHOWROOM;
                // The first int is the mini-game id and the second the level. For example,
                // MINI_GAME with {(int)BalloonRush, 3} returns MGBR, and the level does not affect
                // the result.
                case GameTaskKeys.MINI_GAME:
                    int[] tmpGameSettings = (int[])parms;
                    int tmpIdSettings = tmpGameSettings[0];
                    int tmpIdLevel = tmpGameSettings[1];
                    MiniGames.MiniGameEnum tmpIdEnum = (MiniGames.MiniGameEnum)tmpIdSettings;
                    switch (tmpIdEnum) {
                        case MiniGames.MiniGameEnum.Pancakes:
                            return MapBuildingsForCutScene.MGP;
                        case MiniGames.MiniGameEnum.BalloonRush:
                            return MapBuildingsForCutScene.MGBR;
                        case MiniGames.MiniGameEnum.PetRescue:
                            return MapBuildingsForCutScene.MGRP;
                        case MiniGames.MiniGameEnum.WheelLaunch:
                            return MapBuildingsForCutScene.MGWL;
                        case MiniGames.MiniGameEnum.Ball:
                            return MapBuildingsForCutScene.MGB;
                    }
                    // An id outside the five listed mini-games reaches this break and returns
                    // NONE.
                    break;
            }
            return MapBuildingsForCutScene.NONE;
        }

        /// <summary>
        /// Returns the first entry whose building matches the argument.
        /// </summary>
        public CutSceneBuildingInfo GetBuildingInfo(MapBuildingsForCutScene building) {
            CutSceneBuildingInfo tmpBInfo = new CutSceneBuildingInfo();
            foreach (CutSceneBuildingInfo csi in _buildingInfo) {
                if (csi.Building == building) {
                    return csi;
                }
            }
            // When nothing matches, a default struct comes back, with Building set to NONE (the
            // enum's zero value) and all transforms null.
            return tmpBInfo;
        }

        /// <summary>
        /// Combines the two lookups, so a task with no matching building yields the default entry
        /// described above.
        /// </summary>
        public CutSceneBuildingInfo GetBuildingInfo(GameTaskKeys taskKey, object parms) {
            MapBuildingsForCutScene tmpTF = GetCutSceneBuilding(taskKey, parms);
            return GetBuildingInfo(tmpTF);
        }
    }
}
