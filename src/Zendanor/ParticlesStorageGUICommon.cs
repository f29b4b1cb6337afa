/*
 * Holds the effect prefabs of the common GUI (counter rises and popup opening) and exposes them
 * read-only. Instance is set to whichever copy ran Awake last.
 */
using UnityEngine;

namespace Zendanor
{
    public class ParticlesStorageGUICommon : MonoBehaviour
    {
        public static ParticlesStorageGUICommon Instance;

        void Awake()
        {
            Instance = this;
        }

        [SerializeField]
        private Object effectAddCookie;
        public Object EffectAddCookie
        {
            get { return effectAddCookie; }
        }

        [SerializeField]
        private Object effectAddCrystal;
        public Object EffectAddCrystal
        {
            get { return effectAddCrystal; }
        }

        [SerializeField]
        private Object effectAddLife;
        public Object EffectAddLife
        {
            get { return effectAddLife; }
        }

        [SerializeField]
        private Object effectOpenPopup;
        public Object EffectOpenPopup
        {
            get { return effectOpenPopup; }
        }
    }
}
