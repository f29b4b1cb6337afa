/*
 * Switches the wardrobe shop between four scrollable item panels and their tab headers. Start
 * gathers the four serialized panels into a list and finds the headers named Tab1 to Tab4 under
 * the tab panel. Panels, TabHeaders, ShowPanel and GetTutorialHandForTab all depend on Start
 * having run. ShowPanel shows exactly one panel and marks its header selected, and the tutorial
 * hand can be placed under any header.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zendanor.Showroom
{
    public class GarmentsShopView : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIScrollableArea shopPanel1;

        [SerializeField]
        private tk2dUIScrollableArea shopPanel2;

        [SerializeField]
        private tk2dUIScrollableArea shopPanel3;

        [SerializeField]
        private tk2dUIScrollableArea shopPanel4;

        [SerializeField]
        private Transform tutorialHand;

        List<Transform> tabHeaders;

        public List<Transform> TabHeaders { get { return tabHeaders; } }

        /// <summary>
        /// Puts the hand at the header's local x, with y and z set to zero. For example, a header
        /// at local x 2.5 puts the hand at (2.5, 0, 0). The position must be a valid header index.
        /// </summary>
        public Transform GetTutorialHandForTab(int position)
        {
            tutorialHand.localPosition = (Vector3.right) * tabHeaders[position].localPosition.x;
            return tutorialHand;
        }

        List<tk2dUIScrollableArea> panels;

        public List<tk2dUIScrollableArea> Panels { get { return panels; } }

        [SerializeField]
        private Transform tabPanel;

        [SerializeField]
        private GameObject ShopGO;

        public float backZ = -40;
        public float deltaZ = .1f;

        void Start()
        {
            panels = new List<tk2dUIScrollableArea>();
            panels.Add(shopPanel1);
            panels.Add(shopPanel2);
            panels.Add(shopPanel3);
            panels.Add(shopPanel4);

            tabHeaders = new List<Transform>();
            for (int i = 0; i < panels.Count; i++)
            {
                tabHeaders.Add(tabPanel.FindChild("Tab" + (i + 1)).transform);
            }
        }

        /// <summary>
        /// An id outside 0 to 3 hides every panel and disables every header. Each header needs
        /// children named Selected and Disabled.
        /// </summary>
        public void ShowPanel(int id)
        {
            for (int i = 0; i < panels.Count; i++)
            {
                Panels[i].gameObject.SetActive(i == id);
                Panels[i].GetComponent<tk2dUIItem>().enabled = i == id;

                Transform currHeader = tabHeaders[i];
                currHeader.FindChild("Selected").gameObject.SetActive(i == id);
                currHeader.FindChild("Disabled").gameObject.SetActive(!(i == id));
            }
        }
    }
}
