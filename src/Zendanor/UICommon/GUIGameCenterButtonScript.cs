/*
 * On Awake, sets the tk2dSprite on this object or its first child holding one to the "icon_gc"
 * sprite.
 */
using UnityEngine;

namespace Zendanor.UICommon
{
    public class GUIGameCenterButtonScript : MonoBehaviour
    {
        public GUIGameCenterButtonScript()
        {
        }

        void Awake()
        {
            var sprite = GetComponentInChildren<tk2dSprite>();
            sprite.SetSprite("icon_gc");
        }
    }
}
