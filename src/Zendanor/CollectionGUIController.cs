/*
 * Builds the paged collection grid and scrolls it. AddCollectItem creates one slot per doll, lays
 * out eight per 1024-unit page in a four-by-two grid, and indexes the slots by creation order in
 * listDict. A page turn sets pageNum and a start time. Update then slides listCollection sideways
 * at constant speed and snaps it to the exact page offset once timeMove has passed. Turns are
 * refused while a slide is running or guiState is not 0. Through the Click methods, they are also
 * refused while the big doll window or a popup is open.
 */
using Zendanor.Collection;
using Zendanor.Debugging;
using Zendanor.Data;
using System.Collections.Generic;
using UnityEngine;
using Zendanor.Core;
using Holoville.HOTween;

namespace Zendanor
{
    public class CollectionGUIController : MonoBehaviour
    {
		GUICollectionView collectionView;

        public Camera UICamera;
		
		private Object mainItemPrefab;
		
		
	    private Dictionary<string, GameObject> premDict;
        /// <summary>
        /// Keyed by creation order in AddCollectItem, starting at 0.
        /// </summary>
        private  Dictionary<int, GUICollectItem> listDict;

        private int mainItemCount = 8;
	
        private float timeMove = 0.5f;
        private float scrollSize = 1024f;

        float collectDeltaX = 211.0f;
        float collectDeltaY = 266.0f;
        float premDeltaX = 142.0f;
        float premDeltaY = -6.0f;

	
        /// <summary>
        /// pageNum is the target page. While it differs from pageOldNum, a slide is running.
        /// </summary>
        private int pageNum = 0;
        private int pageOldNum = 0;

        private int pageCount = 0;
        private float startTimeMove = 0;
        /// <summary>
        /// Set to 1 when a turn starts and reset to 0 only by the snap in UpdateMovePage, so a turn
        /// cannot start mid-slide.
        /// </summary>
        private int pageMoveState = 0;
        private float moveSpeed = 0;
        private float moveDist = 0;

        public int guiState = 0; // 0 - mainMenu, 1 - buyDoll, 

        /// <summary>
        /// item_i counts all items, item_i1 is the slot on the current page (0 to 7), and item_k is
        /// the page being filled.
        /// </summary>
        int item_i = 0;
        int item_i1 = 0;
        int item_k = 0;
        float zPos = 0;
        private bool showTutorialScaledItems = false;
        private int currentScaledItems = 0; 

        void Awake()
        {
            collectionView = GetComponent<GUICollectionView>();
            mainItemPrefab = Resources.Load("Prefabs/Collection/prf_CollectItem");
            premDict = new Dictionary<string, GameObject>();
            listDict = new Dictionary<int, GUICollectItem>();
            // 1024 / 0.5 gives 2048 units per second, enough to cover one page in timeMove.
            moveSpeed = scrollSize / (float)timeMove;
            collectionView.LEFT_BUTTON.SetActive(false);

            item_i = 0;
            item_i1 = 0;
            item_k = 0; 
        }

        public GUICollectItem GetCollectItem(int i)
        {
            if (listDict[i] != null) return listDict[i];
            return null;
        }

        void Update()
        {
            UpdateMovePage();
        }

        public void ShowItemFromShadow(int index)
        {
            Transform t = listDict[index].transform;
            Vector3 realSize = new Vector3(100f, 100f, 100f);
            t.localScale = new Vector3(0, 0, 0);
            // The counter is raised before the tween, so OnEndScaleItem shows the next index.
            // After index 0 finishes the counter is 1, and the chain stops once the last added
            // item has been started.
            currentScaledItems ++;
            var parms = new TweenParms().Prop("localScale", realSize).Ease(EaseType.Linear);
            parms.OnComplete(OnEndScaleItem);
            HOTween.To(t, 1.0f, parms);
        }



        void OnEndScaleItem()
        {
            if (currentScaledItems < item_i)
                ShowItemFromShadow(currentScaledItems);
        }

        void StartScale()
        {
            // Shrinks every added item to zero first, so the chain reveals them from nothing.
            for (int i = 0; i < item_i; i++)
                listDict[i].transform.localScale = Vector3.zero;

            currentScaledItems = 0;
            ShowItemFromShadow(currentScaledItems);
        }

        public void ActivateExitArrow()
        {
            if (collectionView.ArrowExit != null)
            {
                collectionView.ArrowExit.SetActive(true);

                Vector3 startPosition = collectionView.ArrowExit.transform.position;
                Vector3 endPosition = startPosition + new Vector3(0, 10, 0);
                float duration = 0.5f;

                // Loops -1 with Yoyo repeats forever. The sequence holds the start position and
                // then rises 10 units, so the arrow bobs between them at 0.5 s per leg.
                Sequence sequence = new Sequence(new SequenceParms().Loops( -1, LoopType.Yoyo));
                sequence.Append(HOTween.To(collectionView.ArrowExit.transform, duration, "position", startPosition));
                sequence.Append(HOTween.To(collectionView.ArrowExit.transform, duration, "position", endPosition));

                sequence.Play();
            }
        }

        public void DectivateExitArrow()
        {
            if (collectionView.ArrowExit != null)
            {
                collectionView.ArrowExit.SetActive(false);
            }
        }

        public void ClickBuy(int i)
        {
            Debug.Log("click2 " + i);
            collectionView.BigDollWindow.SetActive(true);
            // guiState 1 makes both Turn methods refuse to move the page.
            guiState = 1;
        }

        public void TurnPageLeft()
        {
            if (guiState == 0 && pageMoveState == 0 && pageNum > 0)
            {
                pageMoveState = 1;

                pageOldNum = pageNum;
                pageNum--;

                startTimeMove = Time.timeSinceLevelLoad;
                moveDist = 0;
            }
        }

        public bool IsPopupOpen()
        {
            return collectionView.gemPopup.activeSelf || collectionView.cookiePopup.activeSelf || collectionView.lifePopup.activeSelf;
        }

        public void ClickPageRight()
        {
            if (!collectionView.BigDollWindow.activeSelf && !IsPopupOpen())
                TurnPageRight();
        }

        public void ClickPageLeft()
        {
            if (!collectionView.BigDollWindow.activeSelf && !IsPopupOpen())
                TurnPageLeft();
        }

        public void TurnPageRight()
        {
            // The last valid page is pageCount - 1; AddCollectItem sets how pageCount grows.
            if (guiState == 0 && pageMoveState == 0 && pageNum < pageCount - 1)
            {
                pageMoveState = 1;
                pageOldNum = pageNum;
                pageNum++;
                startTimeMove = Time.timeSinceLevelLoad;
                moveDist = 0;
            }
        }

        public void ShowCollectItem(int id, bool state)
        {
            if (listDict[id] != null)
            {
                listDict[id].gameObject.SetActive(state);
            }
        }

        private void UpdateMovePage()
        {
            Vector3 pos;
            float d = 0;

            if (pageNum != pageOldNum)
            {
                // Moves by speed × frame time, so the total only approximates one page; the else
                // branch corrects the final position.
                if (Time.timeSinceLevelLoad < startTimeMove + timeMove)
                {
                    d = moveSpeed * Time.deltaTime;
                    pos = collectionView.listCollection.transform.position;
                    if (pageNum > pageOldNum) pos.x -= d;
                    if (pageNum < pageOldNum) pos.x += d;
                    collectionView.listCollection.transform.position = pos;
                }
                else
                {
                    pos = collectionView.listCollection.transform.position;
                    // The snap uses the exact offset, so page 2 ends at x = -2048.
                    pos.x = scrollSize * (0 - pageNum);
                    collectionView.listCollection.transform.position = pos;
                    pageMoveState = 0;
                    pageOldNum = pageNum;

                    // The arrows follow the new page: left is hidden on page 0, and right is
                    // hidden on the last page.
                    collectionView.LEFT_BUTTON.active = (pageNum > 0) ? true : false;
                    collectionView.RIGHT_BUTTON.active = (pageNum < pageCount - 1) ? true : false;
                }
            }
        }

        public GUICollectItem AddCollectItem(Doll doll)
        {
            GameObject go = Instantiate(mainItemPrefab) as GameObject;
            go.transform.parent = collectionView.listCollection.transform;

            // x = page × 1024 + 230 + 211 × column and y = -934 - 266 × row. The sixth item on
            // page 0 (slot 5, column 1, row 1) lands at x 441, y -1200.
            go.transform.position = new Vector3((scrollSize * item_k) + 230 + (collectDeltaX * (item_i1 % 4)),
                                                 450.0f - collectDeltaY * (item_i1 / 4) - 768 - 616,
                                                zPos);

            GUICollectItem collectItem = go.GetComponent<GUICollectItem>();
            collectItem.SetIndex(item_i);
            string ind = item_k + "_" + item_i1; 

            listDict.Add(item_i, collectItem);
            item_i++;
            item_i1++;
            // pageCount changes only when a page fills. After the 8th item, item_k is 1 and
            // pageCount is 2. With one to seven items it stays 0, so no right turn is allowed.
            if (item_i1 >= mainItemCount)
            {
                item_i1 = 0;
                item_k++;
                pageCount = item_k + 1;
            }

            // Setting DollWeek also loads the doll and pet sprites.
            collectItem.DollWeek = doll;
            return collectItem;
        }

        void Start()
        {
        }

        private void BtnExit()
        {
            MonoLog.Log(MonoLog.Channel.UI, "GuiCOntroller : Tap to exit ");
            // Tapping exit loads the "MainGame" scene.
            Loader.LoadScene("MainGame", false);
        }

        private void BtnTab()
        {
            MonoLog.Log(MonoLog.Channel.UI, "GuiCOntroller : Tap to Buy All. ");
        }
        private void OpenConsole()
        {
            if (!DebugConsole.IsOpen)
            {
                DebugConsole.IsOpen = true;
            }
        }
    }
}
