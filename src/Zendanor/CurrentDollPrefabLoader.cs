/*
 * Feeds PrefabItemLoader the active doll's prefab from DollManager during PreAwake, which the base
 * Awake runs before instantiating, and plays a wave animation on the spawned doll when clicked.
 */
using Zendanor;
using CytaVan.Core;
using UnityEngine;

namespace Zendanor
{
    public class CurrentDollPrefabLoader : PrefabItemLoader
    {
        public bool UseGUILayer = false;
        public bool UseActiveDoll = true;

        public override void PreAwake()
        {
            base.PreAwake();

            // With UseActiveDoll off, the prefab assigned in the inspector is used unchanged.
            if (!UseActiveDoll)
            {
                return;
            }

            int dollId = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();

            GameObject go = MonoSingleton<DollManager>.Instance.LoadDollPrefab(dollId);

            if (go == null)
            {
                Debug.LogError("CurrentDollPrefabLoader :: LoadDollPrefab returned null");
                return;
            }

            prefab = go;

            if(UseGUILayer)
            {
                // The GUI layer is applied to the returned object before the base Awake
                // instantiates it.
                CommonGUIUtils.MoveModelToLayer(go, "GUI");
            }
        }

        public void OnClick()
        {
            // Play wave hand animation
            AnimateOnClick();
        }

        private void AnimateOnClick()
        {
            if (LoadedItem != null) {
                // The loaded doll must carry an AnimationDollController; otherwise GetComponent
                // yields null and this call throws.
                LoadedItem.GetComponent<AnimationDollController>().PlayAnimation(Constants.AnimationDoll.WAVEHAND);
            }
        }
    }
}
