/*
 * Scene-wide access point for three effect assets of the first mini-game, exposed read-only
 * through a static instance.
 */
using UnityEngine;

namespace MiniGames { 
namespace Pancakes {
    public class MG1EffectStorage : MonoBehaviour
    {
        public static MG1EffectStorage Instance;		// singleton

        [SerializeField] Object effect_Record;
        public Object Effect_Record { get { return effect_Record; } }
		[SerializeField] Object effect_Pancake;
		public Object Effect_Pancake { get { return effect_Pancake; } }
        [SerializeField] Object effect_OnCollect;
        public Object Effect_OnCollect { get { return effect_OnCollect; } }

        void Awake()
        {
            // The last instance to run Awake replaces any earlier one.
            Instance = this;
        }
    }
}
}
