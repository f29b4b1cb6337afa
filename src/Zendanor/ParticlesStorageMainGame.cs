/*
 * Holds the effect prefabs that the map spawns (doll, bonus, decor and mini-game building effects)
 * and exposes them read-only. Instance is set to whichever copy ran Awake last.
 */
using UnityEngine;

namespace Zendanor
{
    public class ParticlesStorageMainGame : MonoBehaviour
    {
        public static ParticlesStorageMainGame Instance;

        void Awake()
        {
            Instance = this;
        }

        [SerializeField]
        private Object effectBuyMG;
        public Object EffectBuyMG
        {
            get { return effectBuyMG; }
        }

        [SerializeField]
        private Object effectChangeDoll;
        public Object EffectChangeDoll
        {
            get { return effectChangeDoll; }
        }

        [SerializeField]
        private Object effectDeletedMapItem;
        public Object EffectDeletedMapItem
        {
            get { return effectDeletedMapItem; }
        }

        [SerializeField]
        private Object effectDollDestination;
        public Object EffectDollDestination
        {
            get { return effectDollDestination; }
        }

        [SerializeField]
        private Object effectDollInTarget;
        public Object EffectDollInTarget
        {
            get { return effectDollInTarget; }
        }

        [SerializeField]
        private Object effectDollSetTarget;
        public Object EffectDollSetTarget
        {
            get { return effectDollSetTarget; }
        }

        [SerializeField]
        private Object effectGetMapBonus;
        public Object EffectGetMapBonus
        {
            get { return effectGetMapBonus; }
        }

        [SerializeField]
        private Object effectSpawnMapBonus;
        public Object EffectSpawnMapBonus
        {
            get { return effectSpawnMapBonus; }
        }

        [SerializeField]
        private Object effectSpawnDoll;
        public Object EffectSpawnDoll
        {
            get { return effectSpawnDoll; }
        }

        [SerializeField]
        private Object effectPuzzleElementBuilded1;
        public Object EffectPuzzleElementBuilded1
        {
            get { return effectPuzzleElementBuilded1; }
        }

        [SerializeField]
        private Object effectPuzzleElementBuilded2;
        public Object EffectPuzzleElementBuilded2
        {
            get { return effectPuzzleElementBuilded2; }
        }

        [SerializeField]
        private Object effectPuzzleElementBuilded3;
        public Object EffectPuzzleElementBuilded3
        {
            get { return effectPuzzleElementBuilded3; }
        }

        [SerializeField]
        private Object effectPuzzleElementSelected1;
        public Object EffectPuzzleElementSelected1
        {
            get { return effectPuzzleElementSelected1; }
        }

        [SerializeField]
        private Object effectPuzzleElementSelected2;
        public Object EffectPuzzleElementSelected2
        {
            get { return effectPuzzleElementSelected2; }
        }

        [SerializeField]
        private Object effectPuzzleElementSelected3;
        public Object EffectPuzzleElementSelected3
        {
            get { return effectPuzzleElementSelected3; }
        }
    }
}
