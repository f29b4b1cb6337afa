/*
 * Holds the effect prefabs that the cloud task UI spawns and exposes them read-only. Instance is
 * set to whichever copy ran Awake last, so callers rely on that Awake having run before they use
 * it.
 */
using UnityEngine;

namespace Zendanor
{
    public class CloudTasksEffectStorage : MonoBehaviour
    {
        public static CloudTasksEffectStorage Instance;
        void Awake()
        {
            Instance = this;
        }

        [SerializeField]
        private Object effect_ChestAppear;
        public Object Effect_ChestAppear
        {
            get { return effect_ChestAppear; }
        }

        [SerializeField]
        private Object effect_TaskComplete;
        public Object Effect_TaskComplete
        {
            get { return effect_TaskComplete; }
        }

        [SerializeField]
        private Object effect_ChestHighlidht;
        public Object Effect_ChestHighlidht
        {
            get { return effect_ChestHighlidht; }
        }

        [SerializeField]
        private Object effect_ChestOpen;
        public Object Effect_ChestOpen
        {
            get { return effect_ChestOpen; }
        }
    }
}
