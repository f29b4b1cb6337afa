/*
 * Reads the screen size once, when the singleton is created, and derives scale factors against a
 * 1024 by 768 reference layout. It exposes them as read-only properties and logs them.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace CytaVan.Core
{
    public class ScreenUtils : MonoSingleton<ScreenUtils>
    {
        #region Concrete Launguage Methods / Properties

        public int height
        {
            get;
            private set;
        }
        public int width
        {
            get;
            private set;
        }

        public float scaleX
        {
            get;
            private set;
        }
        public float scaleY
        {
            get;
            private set;
        }

        public Vector2 scale
        {
            get { return new Vector2(scaleX, scaleY); }
        }

        public float ratio
        {
            get;
            private set;
        }


        #endregion


        #region MonoBehaviour


        protected override void OnCreate()
        {
            base.OnCreate();

            // These values are not refreshed later, so changes to size or orientation afterwards
            // are not reflected.
            height = Screen.height;
            width = Screen.width;
            scaleX = width / 1024f;
            scaleY = height / 768f;
            // ratio compares the vertical scale with the horizontal one: 1920 by 1080 gives scaleX
            // 1.875, scaleY 1.40625 and ratio 0.75, while 2048 by 1536 gives 2, 2 and 1.
            ratio = scaleY / scaleX;
        
            MonoLog.Log(MonoLog.Channel.UI, this.ToString());
        }

        public override string ToString()
        {
            return string.Format("[ScreenUtils: height={0}, width={1}, scaleX={2}, scaleY={3}, ratio={4}]", height, width, scaleX, scaleY, ratio);
        }

        #endregion
    }
}
