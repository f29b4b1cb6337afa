/*
 * Holds one tutorial part: an optional prepare step and an ordered array of steps, run one per
 * ExecuteNextStep call. _numberNextStep records how far the part has got. The controller reads
 * IsFinished to decide whether to run another step here or move to the next part.
 */
using UnityEngine;

using Zendanor.Debugging;

namespace Zendanor
{
    public class TutorialPart : MonoBehaviour, ITutorialPart
    {
        #region Variables

        #region Gets
        public bool IsFinished
        {
            get
            {
                if (_numberNextStep >= _steps.Length )
                    return true;

                return false;
            }//end get
        }//end IsFinished
        #endregion //Gets

        #region Steps
        [SerializeField]
        private TutorialStep _prepareStep;

        [SerializeField]
        private TutorialStep[] _steps;
        private TutorialStep _currentStep;
        /// <summary>
        /// Serialized, so a value set in the inspector makes the part start partway through its
        /// steps.
        /// </summary>
        [SerializeField]
        private int _numberNextStep;
        #endregion // Steps
        #endregion // Variables

        #region Functions

        public void ExecuteNextStep()
        {
            if (_steps != null)
            {
                if (_numberNextStep < _steps.Length)
                {
                    if (_steps[_numberNextStep] != null)
                    {
                        _currentStep = _steps[_numberNextStep];
                        // The index moves before Execute, so a step that calls the controller's
                        // ExecuteNextStep from inside Execute gets the following step, not itself.
                        _numberNextStep++;
                        _currentStep.Execute();
                    }//end if(_steps[_numberNextStep] != null)
                    else
                    {
                        // A null slot is passed over without running anything, so the part waits
                        // for another ExecuteNextStep call.
                        _numberNextStep++;
                    }//end if(_steps[_numberNextStep] != null)
                }//end if(_numberNextStep < _steps.Length)
            }//end if(_steps != null)
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TutorialPart " + name + " no contains Steps.");
            }//end if(_steps != null)
        }//end ExecuteNextStep()

        /// <summary>
        /// The prepare step sits outside the step array and does not move _numberNextStep.
        /// </summary>
        public void PrepareStep()
        {
            if (_prepareStep != null)
            {
                _prepareStep.Execute();
            }//end if(_prepareStep != null)
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TutorialPart " + name + " no contains Prepare Step.");
            }//end if(_prepareStep != null)
        }//end PrepareStep()

      #endregion
    }//end Class TutorialPart
}//end namespace
