/*
 * One slot in the level-up unlock row. It either shows a decor icon looked up by object name, or,
 * for the tasks unlock, hides its background and normal icon and shows the tasks icon.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.Utils;
using Zendanor.Debugging;

namespace Zendanor
{
	public class PopupLevelUpItemController : MonoBehaviour
	{		
		[SerializeField]
		private tk2dSprite icon;
		[SerializeField]
		private tk2dSprite iconTasks;
		[SerializeField]
		private tk2dSprite bg;

        public void SetIconByObjectName(string name)
        {
            DecorCollectionUtils.SetIconByObjectName(this.icon, name);
        }

        public void ShowTasks()
        {
            this.bg.gameObject.SetActive(false);
            this.icon.gameObject.SetActive(false);
            this.iconTasks.gameObject.SetActive(true);
        }
	}
}
