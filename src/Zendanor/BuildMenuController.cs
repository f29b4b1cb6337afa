/*
 * Drives the cookie-priced build confirmation menu for one puzzle element. Configure fills the
 * icon, localized title and price, and stores the set id, element id and price. OnBtnBuildMenuOk
 * later reads those stored values, so Configure has to run first. When the player has too few
 * cookies, the same build callback goes to the native in-app confirmation popup, which runs it
 * with its result.
 */
using UnityEngine;
using System;
using CytaVan;
using CytaVan.Core;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data.Proxy;
using Zendanor.Utils;

namespace Zendanor
{
    public class BuildMenuController : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite icon;

        [SerializeField]
        private tk2dTextMesh priceTxt;

        [SerializeField]
        private tk2dTextMesh title;

        /// <summary>
        /// Set and element ids of the offered puzzle piece. Both stay 0 until Configure runs.
        /// </summary>
        private int DraggedPuzzleSetId = 0;
        private int DraggedPuzzleElementId = 0;

        /// <summary>
        /// Cookie cost, already multiplied by ten in Configure.
        /// </summary>
        private int Price = 0;

        public void Configure(string decorName, string _title, int _price, int draggedPuzzleSetId, int draggedPuzzleElementId)
        {
            // The incoming price is scaled by ten for both the display and the charge, e.g. 15
            // becomes 150.
            _price *= 10;
            // The _title argument is replaced by a localized string keyed on the decor name, with
            // prf_decor swapped for build, e.g. prf_decor_bench looks up build_bench.
            _title = MonoSingleton<Localization>.Instance.GetValueByKey(decorName.Replace("prf_decor", "build"));
            DecorCollectionUtils.SetIconByObjectName(icon, decorName);
            title.text = _title;
            priceTxt.text = _price.ToString();

            this.DraggedPuzzleSetId = draggedPuzzleSetId;
            this.DraggedPuzzleElementId = draggedPuzzleElementId;

            this.Price = _price;

            Debug.LogWarning("BuildMenuController :: Configure, decorName = "
                            + decorName + ", _title = " + _title
                            + ", DraggedPuzzleSetId = " + DraggedPuzzleSetId
                            + ", DraggedPuzzleElementId = " + DraggedPuzzleElementId
                            + ", Price = " + Price);
        }

        #region ON_BTN_CLICK
        public void OnBtnBuildMenuOk()
        {
            // Build steps shared by the direct-pay and popup paths. A false result does nothing
            // and leaves the dialog open.
            Action<bool> afterActionCallbackIfRequired = delegate(bool result)
            {
                if (result)
                {
                    HideBuildDialog();
                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddBuildDecor(DraggedPuzzleSetId, DraggedPuzzleElementId);
                    // A cloud save is requested right after the build is recorded.
                    MonoSingleton<SaveGameInCloudController>.Instance.SaveGame();
                    MapDecor _decor = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(DraggedPuzzleSetId).GetElementFromId(DraggedPuzzleElementId).decorOnMap;
                    MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClap();
                    _decor.OnBuild();
                    
                    _decor.SpawnBonus(MiniGames.AwardEnum.COOKIE, DraggedPuzzleSetId, DraggedPuzzleElementId);
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.AddBonusToNotCollected(DraggedPuzzleSetId, DraggedPuzzleElementId);
                    MonoSingleton<ProxyData>.Instance.OnGameTaskEvent(GameTaskKeys.BUILD_PUZZLE_ELEMENT, new int[] { DraggedPuzzleSetId, DraggedPuzzleElementId });

                    MonoSingleton<InsideDataController>.Instance.LocalPushController.CancelAllSchedulePushes();
                    MonoSingleton<InsideDataController>.Instance.LocalPushController.CreateSchedulePushes();

                    // Cookies are deducted using the stored Price once the build effects have run.
                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCookie(Price, false);
                    MainGameFacade.Instance.InputLogic.ReturnGUIState();

                    PuzzleController _puzzle = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(DraggedPuzzleSetId);
                    if (_puzzle != null)
                    {
                        _puzzle.BuildElement(DraggedPuzzleElementId);

                        // The full-puzzle task fires when the puzzle's element count equals the
                        // number of built decor ids stored for that set, e.g. 4 elements and 4
                        // built.
                        if (_puzzle.Elements.Count == MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(DraggedPuzzleSetId).Count)
                        {
                            MonoSingleton<ProxyData>.Instance.OnGameTaskEvent(GameTaskKeys.BUILD_FULL_PUZZLE, DraggedPuzzleSetId);
                        }

                        MonoSingleton<StatisticsManager>.Instance.OnEvent("buy_puzzle", "BUY_ITEM", DraggedPuzzleElementId.ToString(), Price);
                    }
                }
            };

            // With enough cookies the build runs at once. Otherwise the popup offers cookies for
            // Price and calls the callback with its outcome.
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies() >= Price)
            {
                afterActionCallbackIfRequired(true);
            }
            else
            {
                Localization _localization = MonoSingleton<Localization>.Instance;
                string _desc = _localization.GetValueByKey("inapp_buy");
                _desc = string.Format(_desc, _localization.GetValueByKey("some_cookies"));

                GameTaskAwards award = GameTaskAwards.COOKIES;
                NativeConfirmInappPopup.Show(afterActionCallbackIfRequired, _desc, award, _localization, Price);
            }
        }

        /// <summary>
        /// Unlocks GUI and touch input before the menu object is deactivated.
        /// </summary>
        public void HideBuildDialog()
        {
            MainGameFacade.Instance.InputLogic.LockAllGUI(false);
            MainGameFacade.Instance.InputLogic.LockAllTouches(false);

            gameObject.SetActive(false);
        }
        #endregion
    }
}
