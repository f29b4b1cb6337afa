/*
 * Tutorial popup that shows a 3D doll with a text label. OnStart writes the args' ToString() into
 * the label when args is non-null. OnShow moves the doll model to the "GUI" layer and starts its
 * idle animation pattern, logging an error if no AnimationDollController is found in its children.
 */
using UnityEngine;
using Zendanor.Core;
using Zendanor.Debugging;


namespace Zendanor {
    public class BubbleTutorialPopupController1 : PopUpController
    {
        [SerializeField]
        private GameObject Doll;
        [SerializeField]
        private tk2dTextMesh Label;

        public override void OnShow()
        {
            base.OnShow();
            SetGUILayer(Doll);
        }

        protected override void OnStart(object args)
        {
            base.OnStart(args);

            if (args != null)
            {
                string text = args.ToString();
                Label.text = text;
            }
        }

        
        private void SetGUILayer(GameObject doll3D)
        {
            // move model to render layer
            CommonGUIUtils.MoveModelToLayer(doll3D, "GUI");

            var doll = doll3D.GetComponentInChildren<AnimationDollController>();
            if (doll != null)
            {
                doll.PlayPatternIdle();
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "CollectionDoll3D : Doll not contain AnimationPetController");
            }
        }

    }
}
