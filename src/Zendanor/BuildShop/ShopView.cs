/*
 * Holds inspector references for four scrollable shop pages, the header text, tab panel and
 * layout, plus two Z settings defaulting to -40 and 0.1.
 */
using UnityEngine;

using Zendanor.Core;


namespace Zendanor.BuildShop
{
	public class ShopView : MonoBehaviour
	{
		public tk2dUIScrollableArea shopPanel1;
		public tk2dUIScrollableArea shopPanel2;
		public tk2dUIScrollableArea shopPanel3;
		public tk2dUIScrollableArea shopPanel4;
		public tk2dTextMesh Header;
		public GameObject tabPanel;
		public GameObject layout;

		public float backZ = -40f;
		public float deltaZ = 0.1f;
	}
}
