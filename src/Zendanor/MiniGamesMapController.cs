/*
 * Links mini-game purchases, task state and map markers. Each mini game is sold as a doll looked
 * up by the mini-game id, and its price is read from that doll. Map items live in
 * MapController.miniGamesDict, keyed by mini-game id. SetStateMiniGames and OnMinigamePurchased
 * unlock them, and CheckAndSetStateBadgeTask sets the task marker on each one. Init consumes the
 * last-opened mini game and the score saved in InsideDataController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Constants;
using Zendanor.Core;

namespace Zendanor
{
    public class MiniGamesMapController : MonoBehaviour
    {
        public void Init()
        {
            // Both stored values are read and reset before anything else, so a later Init does not
            // react to the same game again; the stored score becomes the current cookie count.
            MiniGames.MiniGameEnum lastGame = MonoSingleton<InsideDataController>.Instance.LastOpenMinigame;
            MonoSingleton<InsideDataController>.Instance.LastOpenMinigame = MiniGames.MiniGameEnum.NONE;
            int lastScore = MonoSingleton<InsideDataController>.Instance.ScoreBeforeMinigame;
            MonoSingleton<InsideDataController>.Instance.ScoreBeforeMinigame = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies();
            if (lastGame != MiniGames.MiniGameEnum.NONE)
            {
                StartCoroutine(OnMinigameFinished(lastGame, lastScore));
            }
        }

        private IEnumerator OnMinigameFinished(MiniGames.MiniGameEnum game, int lastScore)
        {
            yield return 0;
        }

        public bool BuyMiniGame(int mgID)
        {
            int dollId = MonoSingleton<DollSeller>.Instance.GetDollIdFromMiniGameId(mgID);
            // -1 means no doll is linked to this mini game, so the purchase reports false.
            if (dollId != -1)
            {
                return MonoSingleton<DollSeller>.Instance.SellDoll(dollId, null, false);
            }
            return false;
        }

        public void CheckCountMiniGame(int count)
        {
            // All map items are unlocked only when count equals the controller's Count; any other
            // value does nothing.
            if (count == MonoSingleton<MiniGamesController>.Instance.Count)
            {
                SetStateMiniGames();
            }
        }

        public MiniGameInfo GetMiniGameInfo(int mgID)
        {
            // Returns null when no record has this id.
            return MonoSingleton<MiniGamesController>.Instance.MiniGamesInfo.miniGamesInfo.Find(mgInfo => mgInfo.id == mgID);
        }

        public int GetMiniGamePrice(int mgID)
        {
            int dollID = MonoSingleton<DollSeller>.Instance.GetDollIdFromMiniGameId(mgID);
            // The price comes from the linked doll, not from MiniGameInfo.price.
            return MonoSingleton<DollManager>.Instance.GetDoll(dollID).price;
        }

        public void ExecuteMiniGame(int mgID)
        {
            MonoSingleton<MiniGamesController>.Instance.ExecuteMiniGame(mgID);
        }

        public bool CheckMiniGameIsPurchased(int mgID)
        {
            return MonoSingleton<MiniGamesController>.Instance.CheckMiniGameIsPurchased(mgID);
        }

        private void SetStateMiniGames()
        {
            Dictionary<int, MiniGameActiveItemController> map = MainGameFacade.Instance.MapController.miniGamesDict;
            foreach (var mgInfo in MonoSingleton<MiniGamesController>.Instance.MiniGamesInfo.miniGamesInfo)
            {
                // Each listed id needs an entry in miniGamesDict, or the indexer throws
                // KeyNotFoundException.
                map[mgInfo.id].SetState(StateMGMapItem.UNLOCK, true);
            }
            CheckAndSetStateBadgeTask();
        }

        public void CheckAndSetStateBadgeTask()
        {
            Dictionary<int, MiniGameActiveItemController> map = MainGameFacade.Instance.MapController.miniGamesDict;

            foreach (var mgInfo in MonoSingleton<MiniGamesController>.Instance.MiniGamesInfo.miniGamesInfo)
            {
                // The marker shows only where the active series has an uncompleted MINI_GAME task
                // whose first parameter, read as int[], equals this id; every other item has its
                // marker hidden.
                if(MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive() != null &&
				   MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask != null &&
                   MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.State == GameTaskState.NOT_COMPLITED &&
                   MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.keyNameEnum == GameTaskKeys.MINI_GAME &&
                   ((int[])MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.parameters)[0] == mgInfo.id)
                {
                    map[mgInfo.id].ShowMarker(true);
                }
                else
                {
                    map[mgInfo.id].ShowMarker(false);
                }
            }
        }

        public void OnMinigamePurchased(int mgId)
        {
            MainGameFacade.Instance.MapController.miniGamesDict[mgId].SetState(StateMGMapItem.UNLOCK, true);
        }
    }
}
