/*
 * Holds an array of reward and probability entries set in the inspector, and returns that same
 * array read-only.
 */
using UnityEngine;
using Zendanor;

namespace Zendanor.Award
{
    public class MainGameBoxAwards : MonoBehaviour
    {

        [SerializeField]
        private RewardAndProbability[] _rewardAndProbability;

        public RewardAndProbability[] RewardAndProbability
        {
            get
            {
                return _rewardAndProbability;
            }
        }

    }
}
