/*
 * Spawns particle effects for the GUI and the mini-games. ShowEffect clones the effect prefab at a
 * world position and returns the clone, which callers may parent elsewhere; like the map's effect
 * spawners it destroys the clone five seconds later. The camera is the one the effect is seen
 * through; a null effect spawns nothing and returns null.
 */
using UnityEngine;

namespace Zendanor
{
    public class EffectsGUIController : MonoBehaviour
    {
        private const float EffectLifeTime = 5f;

        public GameObject ShowEffect(Object effect, Vector3 pos, Camera cam)
        {
            if (effect == null)
            {
                return null;
            }
            GameObject eff = Instantiate(effect, pos, Quaternion.identity) as GameObject;
            if (eff != null)
            {
                Destroy(eff, EffectLifeTime);
            }
            return eff;
        }
    }
}
