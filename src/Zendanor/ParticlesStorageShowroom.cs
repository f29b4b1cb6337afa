/*
 * Holds the effect prefabs of the showroom (buy, doll change, equip) and exposes them read-only.
 * Instance is set to whichever copy ran Awake last.
 */
using UnityEngine;

namespace Zendanor
{
    public class ParticlesStorageShowroom : MonoBehaviour
    {
        public static ParticlesStorageShowroom Instance;

        void Awake()
        {
            Instance = this;
        }

        [SerializeField]
        private Object effectBuy;
        public Object EffectBuy
        {
            get { return effectBuy; }
        }

        [SerializeField]
        private Object effectChangeDoll;
        public Object EffectChangeDoll
        {
            get { return effectChangeDoll; }
        }

        [SerializeField]
        private Object effectEquip;
        public Object EffectEquip
        {
            get { return effectEquip; }
        }
    }
}
