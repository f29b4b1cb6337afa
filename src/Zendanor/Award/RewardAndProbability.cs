/*
 * One row of the MainGameBoxAwards table: a prize kind and its base weight in the draw.
 */
using System;

namespace Zendanor.Award
{
    [Serializable]
    public class RewardAndProbability
    {
        public MainGameAwardEnum award;
        public float probability;
    }
}
