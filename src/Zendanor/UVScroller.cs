/*
 * Scrolls the main texture of this object's renderer sideways by speedX texture widths a second,
 * e.g. the pancake conveyor belt; speedX 0 holds it still.
 */
using UnityEngine;

namespace Zendanor
{
    public class UVScroller : MonoBehaviour
    {
        public float speedX;

        private Vector2 _offset;

        void Update()
        {
            Renderer rend = GetComponent<Renderer>();
            if (rend == null || speedX == 0)
                return;

            _offset.x = (_offset.x + speedX * Time.deltaTime) % 1f;
            rend.material.SetTextureOffset("_MainTex", _offset);
        }
    }
}
