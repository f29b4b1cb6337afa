/*
 * Drives the tutorial as an ordered array of parts, each a list of steps, and keeps the player's
 * position in a TutorialData record. LoadData or the remote-save buffer fills that record. Init
 * copies it into the current part and next-part index and runs that part's prepare step. After
 * that, each ExecuteNextStep call, usually coming from CheckTutorialState when the game reports an
 * awaited state, runs one step or moves to the next part. Steps talk back through
 * SetTutorialState, the lock and tap-target helpers and the public flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Zendanor.Core;
using Zendanor.Data;

using CytaVan;
using CytaVan.Core;

using Debug = Zendanor.Debugging.MonoLog;


namespace Zendanor
{
    public class TutorialController : MonoBehaviour
    {
        #region Variables

        #region Data
        /// <summary>
        /// Holds the current part index, the count of completed parts and the finished flag. The
        /// constructor gives a fresh record until LoadData or PickDataToBufferForRemoteSave
        /// replaces it.
        /// </summary>
        private TutorialData _tutorialData;
        #endregion // Data

        #region TutorialParts
        /// <summary>
        /// Parts in play order; the index stored in the data selects from this array.
        /// </summary>
        [SerializeField]
        private TutorialPart[] _tutorialParts;

        /// <summary>
        /// May already be set in the inspector; SetInfo overwrites it only when the stored index is
        /// 0 or more.
        /// </summary>
        [SerializeField]
        private TutorialPart _currentTP;
        /// <summary>
        /// Index of the next part to start. SetInfo sets it one past the completed-part count, the
        /// part after the one it makes current.
        /// </summary>
        private int _numberNextTP;
        #endregion // TutorialParts

        #region Status
        [HideInInspector]
        public bool didInit = false;
        /// <summary>
        /// When false, Init prepares no part and ExecuteNextStep returns at once.
        /// </summary>
        [SerializeField]
        private bool _isNeedTutorial = false;
        public bool isTutorial = false;
        public bool isNeedShowTasksTutorial = false;
        private bool _isFinishedTutorial = false;
        #endregion // Status

        #region TutorialCapSettings
        public bool isEnableSaveData = true;

        public bool isCustomLock = false;

        public bool isHideMainGameGUI = false;
        public bool isEnableShowMainGameGUI = true;
        public bool isEnableMotivationSystem = true;
        public bool isEnableHardwareQiutBtn = true;
        public bool isEnableGetChallenge = false;

        public bool isDisableSaveTaskProgress = false;
        public bool isDisableCheckDollSeller = false;
        public bool isDisableSewingDoll = false;
        public bool isDisableeTimerSell = false;
        public bool isDisableAddExp = false;
        public bool isCastomSewingTime = false;
        public bool isFreeBuild = false;

        public bool isCastomFinishMGPopup_PlayerCookies = false;
        public bool isCastomFinishMGPopup_Button = false;
        public bool isDisablePopupOpenMG = false;

        public bool isEnablePermanentTutorialShowRoom = true;

        public bool isSpawnAllMapDoll = true;
        public bool isRandomPlayInShowRoom = true;
        #endregion // TutorialCapsettings

        #region TutorialStates
        /// <summary>
        /// States the current step waits for; SetTutorialState keeps each at most once, and NONE
        /// empties the list.
        /// </summary>
        private List<Constants.TutorialState> _currentTutorialStats = new List<Constants.TutorialState>();
        #endregion

        #region DateTime
        /// <summary>
        /// Start of the interval reported in the next end_tutorial event; it holds the default
        /// DateTime until something sets it.
        /// </summary>
        private DateTime _dateLastTutorialActivity;
        #endregion
        #endregion

        #region delegates

        public delegate void CallBack();

        #endregion

        #region Functions
        #region Common
        public TutorialController()
            : base()
        {
            _tutorialData = new TutorialData();
        }//end TutorialController()

        public DateTime DateLastTutorialActivity
        {
            get
            {
                return _dateLastTutorialActivity;
            }
            set
            {
                _dateLastTutorialActivity = value;
            }
        }

        /// <summary>
        /// Reads the saved position, so any LoadData or PickDataToBufferForRemoteSave must happen
        /// before it. Only the prepare step runs here; the first real step waits for
        /// ExecuteNextStep.
        /// </summary>
        public void Init()
        {
            Debug.Log(Debugging.MonoLog.Channel.All, "Tutorial Controller :: Init : Begin.");

            SetInfo();
            didInit = true;

            if (_isFinishedTutorial)
            {
                return;
            }//end if (_isFinishedTutorial) 

            if (_isNeedTutorial && !_isFinishedTutorial)
            {
                isTutorial = true;

                //set next step and temp part
                if (_currentTP != null)
                {
                    _currentTP.PrepareStep();
                }//end if(_currentTP != null)
                else
                    if (_tutorialParts != null &&
                        _tutorialParts.Length > 0 &&
                        _numberNextTP < _tutorialParts.Length)
                    {
                        // The guard tests _numberNextTP but indexes with the completed count, one
                        // below it after SetInfo unless that count is negative.
                        _tutorialParts[GetCountComletedTP()].PrepareStep();
                    }//end if(_tutorialParts != null && _tutorialParts.Length > 0 && _numberNextTP < _tutorialParts.Length)

            }//end if (_isNeedTutorial && !_isFinishedTutorial)
        }//end Init()

        /// <summary>
        /// Example: data with currentTPNumber 1 and countCompletedTPNum 1 gives _currentTP =
        /// parts[1] and _numberNextTP = 2. A currentTPNumber of -1, written when the tutorial ends,
        /// leaves _currentTP unchanged.
        /// </summary>
        private void SetInfo()
        {
            //set part tutorial
            if (GetNumCurrentTP() >= 0 && _tutorialParts != null && _tutorialParts.Length > 0)
            {
                _currentTP = _tutorialParts[GetNumCurrentTP()];
            }//end if (GetNumCurrentTP() >= 0)

            //set number next tutorial
            if (GetCountComletedTP() >= 0)
            {
                _numberNextTP = GetCountComletedTP() + 1;
            }//end if (GetCountComletedTP() >= 0)

            _isFinishedTutorial = _tutorialData.isFinished;
        }//end SetInfo()

        /// <summary>
        /// Advances to the first unfinished part, counting each part it leaves as completed. Traced
        /// with three parts from a fresh record: the first call starts part 0 without counting. The
        /// next call counts 1, starts part 1 and sends end_tutorial_1 with the seconds since
        /// DateLastTutorialActivity. After part 2 the count reaches 3, no part is left, and the
        /// tutorial is marked finished with current index -1.
        /// </summary>
        private void ExecuteNextTutorialPart()
        {
            if (_tutorialParts != null)
            {
                while (!_isFinishedTutorial)
                {

                    //Send close part tutorial
                    if (_numberNextTP > 0)
                    {
                        AddCountComletedTP();
                    }//end if (_numberNextTP > 0)

                    if (_numberNextTP < _tutorialParts.Length)
                    {
                        _currentTP = _tutorialParts[_numberNextTP];
                        SetNumCurrentTP(_numberNextTP);
                        _numberNextTP++;
                        //send analitic now when tutor is end
                        if (_numberNextTP - 2 >= 0)
                        {
                            MonoSingleton<StatisticsManager>.Instance.OnEvent("end_tutorial_" + (_numberNextTP - 1), "TUTORIAL", ((int)(DateTime.UtcNow - this.DateLastTutorialActivity).TotalSeconds).ToString());
                            this.DateLastTutorialActivity = DateTime.UtcNow;
                        }//end if(_numberNextTP - 2 >= 0)

                        // Data is saved before the step runs, so a reload picks this part through
                        // SetInfo. An already finished part is passed over by looping again, which
                        // also counts it.
                        if (!_currentTP.IsFinished)
                        {
                            SaveTutorialData();
                            SavePalyerProgress();
                            SaveTaskProgress();
                            ExecuteStepFromPart(_currentTP);
                            break;
                        }
                    }//end if (_numberNextTP < _tutorialParts.Length)
                    else
                    {
                        Debug.LogError(Debugging.MonoLog.Channel.All, "TutorialComtrolle : Is Fimished!");
                        //next part are not present. End Tutor
                        _isFinishedTutorial = true;
                        SetIsFinished(_isFinishedTutorial);

                        isTutorial = false;

                        SaveTutorialData();
                        SavePalyerProgress();
                        SaveTaskProgress();
                        // -1 keeps SetInfo from picking a part on the next load.
                        SetNumCurrentTP(-1 );

                        break;
                    }//end if (_numberNextTP < _tutorialParts.Length)
                }//end while(!_isFinishedTutorial)
            }//end if (_tutorialParts != null) 
        }//end ExecuteNextTutorialPart()

        /// <summary>
        /// Called with an event the game reports. When the event is among the awaited states, the
        /// tutorial advances one step and true is returned. The list is not cleared here; steps
        /// usually send NONE first.
        /// </summary>
        public bool CheckTutorialState(Constants.TutorialState state)
        {
            if (_currentTutorialStats != null && _currentTutorialStats.Count > 0)
                if (_currentTutorialStats.Exists(st => st == state))
                {
                    ExecuteNextStep();
                    return true;
                }

            return false;
        }//end CheckTutorialState()

        public void SetTutorialState(Constants.TutorialState state)
        {

            if (_currentTutorialStats != null)
            {

                if (state == Constants.TutorialState.NONE)
                {
                    _currentTutorialStats.Clear();
                }//end if(state == TutorialState.NONE)
                else
                {
                    if (!_currentTutorialStats.Exists(st => st == state))
                    {
                        _currentTutorialStats.Add(state);
                    }


                }
            }//end if(_currentTutorialStats != null)
        }//end  SetTutorialState() 

        /// <summary>
        /// Runs the current part's next step, or moves to the next part when there is no current
        /// part or it has run all its steps.
        /// </summary>
        public void ExecuteNextStep()
        {
            if (!_isNeedTutorial)
                return;

            if (!_isFinishedTutorial)
            {
                if (_currentTP != null)
                {
                    if (!_currentTP.IsFinished)
                    {
                        ExecuteStepFromPart(_currentTP);
                    }//end if(!_currentTP.IsFinished)
                    else
                    // goto next part
                    {
                        ExecuteNextTutorialPart();
                    }//end if(!_currentTP.IsFinished)
                }//end if (_currentTP != null)
                else
                {
                    //tutorial not start
                    ExecuteNextTutorialPart();
                }//end if (_currentTP != null)
            }//end if (!_isFinishedTutorial)

        }//end ExecuteNextStep()

        private bool ExecuteStepFromPart(TutorialPart part)
        {
            if (part.IsFinished)
                return false;

            part.ExecuteNextStep();

            return true;
        }//end ExecuteStepFromPart()

       

        /// <summary>
        /// isEnableSaveData is held true while both saves run, then put back to whatever a step had
        /// set.
        /// </summary>
        public void SavePalyerProgress()
        {
            //save player data
            bool isSave = isEnableSaveData;
            isEnableSaveData = true;
            PlayerDataController.Instance.SaveData();
            InsideDataController.Instance.SaveData();
            isEnableSaveData = isSave;
        }//end SavePalyerProgress()

        /// <summary>
        /// Leaves isDisableSaveTaskProgress true, whatever its value before.
        /// </summary>
        private void SaveTaskProgress()
        {
            isDisableSaveTaskProgress = false;
            isDisableSaveTaskProgress = true;
        }//end SaveTaskProgress()

        public void LockInput(bool state)
        {
            InsideDataController.Instance.InputLogic.LockAllTouches(state);
        }//end LockInput()

        /// <summary>
        /// Map input is limited to obj; the GUI counterpart is SetGUIForTap, and DropGUIExept
        /// clears that GUI target.
        /// </summary>
        public void SetObjectForTap(GameObject obj)
        {
            InsideDataController.Instance.InputLogic.LockAllMapInputExceptTarget(obj);
        }//end SetObjectForTap()

        public void LockGUI(bool state)
        {
            InsideDataController.Instance.InputLogic.LockAllGUI(state);
        }//end LockGUI()

        public void SetGUIForTap(tk2dUIItem item)
        {
            InsideDataController.Instance.InputLogic.LockGUIExceptTarget(item);
        }//end SetGUIForTap()

        public void DropGUIExept()
        {
            InsideDataController.Instance.InputLogic.DropGUITarget();
        }//end DropGUIExept()
        #endregion // Common 

        #region Data

        #region SetGetFunctions
        public void SetIsFinished(bool state)
        {
            _tutorialData.isFinished = state;
        }//end SetIsFinished()


        public int GetNumCurrentTP()
        {
            return _tutorialData.currentTPNumber;
        }//end GetNumCurrentTP()

        public void SetNumCurrentTP(int num)
        {
            _tutorialData.currentTPNumber = num;
        }//end SetNumCurrentTP()

        public int GetCountComletedTP()
        {
            return _tutorialData.countCompletedTPNum;
        }//end GetCountComletedTP()

        public void AddCountComletedTP()
        {
            _tutorialData.countCompletedTPNum++;
        }//end AddCountComletedTP()
        #endregion //SetGetFunctions

        public void SaveTutorialData()
        {
            DataManager.Instance.SaveData<TutorialData>(_tutorialData);
        }//end SaveTutorialData()

        /// <summary>
        /// If nothing is loaded the current record stays, so a new player starts from the
        /// constructor's defaults.
        /// </summary>
        public void LoadData()
        {
            TutorialData loadedData = DataManager.Instance.LoadData<TutorialData>();

            if (loadedData != null)
            {
                _tutorialData = loadedData;
            }//end if (loadedData != null)
        }//end LoadData()
        #endregion // Data

        #region Drop Restriction
        /// <summary>
        /// Resets the isDisable and custom flags and turns saving on; the GUI, motivation, show
        /// room and challenge flags keep their values.
        /// </summary>
        public void DropRestrictions()
        {
            isEnableSaveData = true;

            isDisableSaveTaskProgress = false;
            isDisableCheckDollSeller = false;
            isDisableSewingDoll = false;
            isDisableeTimerSell = false;
            isDisableAddExp = false;
            isCastomSewingTime = false;
            isFreeBuild = false;
        }//end DropRestrictions()
        #endregion//Drop Restriction

        #region Other
        /// <summary>
        /// Waits timeDelay before each item from indexBegin to indexEnd inclusive, then calls
        /// callBack. For example, 2 to 4 with 0.5 shows three items at 0.5, 1 and 1.5 s. If the
        /// collection GUI is missing, callBack is never called; if indexEnd is below indexBegin, it
        /// is called at once.
        /// </summary>
        public IEnumerator ShowDolls(int indexBegin, int indexEnd, float timeDelay, CallBack callBack)
        {
            CollectionGUIController collectionGUIController = GameObject.FindObjectOfType(typeof(CollectionGUIController)) as CollectionGUIController;

            if (collectionGUIController != null)
            {
                for (int i = indexBegin; i < indexEnd + 1; i++)
                {
                    yield return new WaitForSeconds(timeDelay);
                    collectionGUIController.GetCollectItem(i).ShowItem();
                }//end for (int i = indexBegin, i < indexEnd + 1; i++)

                if (callBack != null)
                    callBack();
            }//end if (collectionGUIController != null)
            else
            {
                Debug.LogError(Debugging.MonoLog.Channel.All, "TP2_TS_8_EnterToCollection_WaitEnterToMainGame : not found collectionGUIController.");
            }//end if (collectionGUIController != null)
        }//end ShowDolls()

        /// <summary>
        /// Lowers the camera by 5 each frame and compares its height with 1.5 times minCamSize; for
        /// example, a minCamSize of 10 gives a threshold of 15.
        /// </summary>
        public IEnumerator MoveCamToDown()
        {
            while (true)
            {
                MainGameFacade.Instance.MapCameraController.ChangeHeight(-5);

                if (MainGameFacade.Instance.MapCameraController.CamObject.transform.position.y <= (MainGameFacade.Instance.MapCameraController.minCamSize * 1.5))
                {
                    StopCoroutine("MoveCamToDown");
                }//end if (CamObject.transform.position.y <= (minCamSize * 1.5))

                yield return new WaitForEndOfFrame();
            }//end while (true)
        }//end MoveCamToDown()
        #endregion//Other

        #region Remote Safe
        /// <summary>
        /// Saves locally first, then places the record in the cloud buffer.
        /// </summary>
        public void SendDataToBufferForRemoteSave()
        {
            SaveTutorialData();
            SaveGameInCloudController.Instance.TutorialDataBuffer = _tutorialData;
        }//end SendDataToBufferForRemoteSave() 

        /// <summary>
        /// Takes whatever the buffer holds; Init must run afterwards for it to change the current
        /// part.
        /// </summary>
        public void PickDataToBufferForRemoteSave()
        {
            _tutorialData = SaveGameInCloudController.Instance.TutorialDataBuffer;
        }//end PickDataToBufferForRemoteSave() 
        #endregion//Remote Safe
        #endregion//Functions
    }//end Class TutorialController
}//end namespace Zendanor
