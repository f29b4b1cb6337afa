/*
 * Shows the current task series as a row of CloudTaskItem bubbles, an equals sign and a chest,
 * spaced by a tk2d container sizer. Showing picks a series, preferring a completed but unprocessed
 * one over the active one, and runs InitTaskList. InitTaskList binds tasks to bubbles, slides the
 * row in on a fresh show, celebrates the previous task and selects the current one. isProcessing
 * and currSeries are shared state that stop a refresh from restarting work already under way. A
 * null active task means the series is finished, and HighlightAndHideAll pops every bubble, opens
 * the chest prize popup and hides the group.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using CytaVan.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zendanor.Core;

namespace Zendanor
{
    public class CloudTasksControllerMainGUI : MonoBehaviour
    {
        /// <summary>
        /// A screen ratio above 0.99 scales the grandparent by IPAD_SCALE, and a ratio above 0.83
        /// by IPHONE_SCALE; other ratios keep the authored layout.
        /// </summary>
        private const float IPAD_SCALE = 0.75f;
        private const float IPHONE_SCALE = 0.9f;

        /// <summary>
        /// LayOutClouds gives the selected layout item, and the one before it, this size
        /// proportion.
        /// </summary>
        private const float SELECTED_ITEM_INTERVAL = 1.1f;

        /// <summary>
        /// Multiplier for the layout item at index 4 in LayOutClouds.
        /// </summary>
        private const float LAST_ITEM_INTERVAL = 0.73f;
        private const int LAST_ITEM_POS = 5;

        private const float EXPOSE_ANIMATION_TIME = 1f;

        [SerializeField]
        private CloudsUILayoutItem chestGroup;
        [SerializeField]
        private Transform groupDotsThoughts;
        [SerializeField]
        private GameObject key3d;

        [SerializeField]
        private List<CloudTaskItem> clouds;
        [SerializeField]
        private CloudsUILayoutItem spriteEquals;

        private bool isShown = false;
        /// <summary>
        /// The flag is always stored, but acts only once Start has set inited. true reruns
        /// InitAndShowTaskList and false runs Disable.
        /// </summary>
        public bool IsShown
        {
            get { return isShown; }
            set
            {
                isShown = value;

                if (!inited) return;

                if (value)
                {
                    InitAndShowTaskList();
                }
                else
                {
                    Disable();
                }
            }
        }

        /// <summary>
        /// True from the start of InitAndShowTaskList until InitTaskList finishes, and while it is
        /// true OnKeyClick ignores taps.
        /// </summary>
        public bool isProcessing = false;

        private Transform mTransform;
        private Vector3 originAnimatePosition;
        private float originCloudsSpacing;
        private tk2dUILayoutContainerSizer layout;

        /// <summary>
        /// Spacing is widened by 30 and the chest and dots are moved by a share of (500 + spacing).
        /// For example, an authored margin of 20 becomes 50, which moves the chest left by 275 and
        /// the dots right by about 183.3.
        /// </summary>
        void Awake()
        {
            mTransform = transform;

            float ratio = ScreenUtils.Instance.ratio;

            layout = GetComponent<tk2dUILayoutContainerSizer>();
            if (ratio > 0.99f)
            {
                mTransform.parent.parent.localScale = Vector3.one * IPAD_SCALE;

                float indent = 30f;
                cloudsSpacing += indent;

                transform.parent.localPosition += Vector3.right * indent + Vector3.down * 20f;
                chestGroup.transform.localPosition += Vector3.left * (500f + cloudsSpacing) / 2f;
                groupDotsThoughts.localPosition += Vector3.right * (500f + cloudsSpacing) / 3f;
            }
            else if (ratio > 0.83f)
            {
                mTransform.parent.parent.localScale = Vector3.one * IPHONE_SCALE;

                float indent = 30f;
                cloudsSpacing += indent;

                transform.parent.localPosition += Vector3.right * indent / 2f;
                chestGroup.transform.localPosition += Vector3.left * (500f + cloudsSpacing) / 2f;
                groupDotsThoughts.localPosition += Vector3.right * (500f + cloudsSpacing) / 3f;
            }

            // Captured after the ratio adjustments so ShowAnimate slides back to the adjusted
            // spacing and position.
            originCloudsSpacing = cloudsSpacing;
            originAnimatePosition = mTransform.localPosition;
        }

        private bool inited = false;
        /// <summary>
        /// Until this runs, setting IsShown only stores the flag and does nothing else.
        /// </summary>
        void Start()
        {
            inited = true;
        }

        /// <summary>
        /// Highlights the first SELECTED bubble it finds; SetTask selects one at a time, so the
        /// loop stops there.
        /// </summary>
        public void OnKeyClick()
        {
            if (!inited || !IsShown || isProcessing) return;

            foreach (CloudTaskItem cloud in clouds)
            {
                if (cloud.state == CloudItemState.SELECTED)
                {
                    cloud.HighlightActive();
                    break;
                }
            }
        }

        public void OnUpdateTasks()
        {
            if (!inited || !IsShown) return;

            InitAndShowTaskList();
        }

        private void InitAndShowTaskList()
        {
            // Recomputes the series with the same rule used below. If it is the series already
            // being processed, the call returns; otherwise Disable tears the old one down first.
            if (isProcessing && currSeries != null)
            {
                GameTasksSeries checkSeries = GameTaskController.Instance.GetTasksSeriesComplite();
                if (checkSeries == null || checkSeries.State == GameTasksSeriesState.COMPLITE_AND_PROCESSED)
                    checkSeries = GameTaskController.Instance.GetTasksSeriesActive();

                if (currSeries.Equals(checkSeries)) return;

                Disable();
            }

            isProcessing = true;
            // A series already on screen skips the slide-in. After Disable, currSeries is null, so
            // the row slides in again.
            wasShown = (currSeries != null);

            currSeries = GameTaskController.Instance.GetTasksSeriesComplite();
            if (currSeries == null || currSeries.State == GameTasksSeriesState.COMPLITE_AND_PROCESSED)
                currSeries = GameTaskController.Instance.GetTasksSeriesActive();

            // With no series left to show, the group is hidden and the state is cleared.
            if (currSeries == null || currSeries.State == GameTasksSeriesState.COMPLITE_AND_PROCESSED)
            {
                Show(false);
                isProcessing = false;
                currSeries = null;
                Debug.LogWarning("CloudTasksControllerMainGUI :: InitAndShowTaskList failed: " + currSeries);
                return;
            }

            Show(true);

            // Stopping first ensures only one InitTaskList runs at a time.
            StopCoroutine("InitTaskList");
            StartCoroutine("InitTaskList");
        }

        public void Show(bool show)
        {
            // Chest particles are destroyed on every Show call, whether showing or hiding.
            if (keyAppearParticles != null)
            {
                Destroy(keyAppearParticles);
            }

            MainGameFacade.Instance.MainGUIView.ShowTaskGroup(show);
        }

        /// <summary>
        /// StopAllCoroutines also ends ShowAnimate and HighlightAndHideAll, and the chest hides
        /// without animation.
        /// </summary>
        private void Disable()
        {
            StopCoroutine("InitTaskList");
            StopCoroutine("ShowAnimate");
            StopAllCoroutines();
            foreach (CloudTaskItem cloud in clouds)
            {
                cloud.Hide();
            }

            spriteEquals.Hide();

            ShowChestGroup(false, false);

            currSeries = null;
            isProcessing = false;

            Show(false);
        }

        private GameTasksSeries currSeries = null;

        /// <summary>
        /// Bubbles and tasks are walked in step, and bubbles with no task are deactivated.
        /// </summary>
        private IEnumerator InitTaskList()
        {
            GameTask acvtiveTask = currSeries.ActiveTask;
            List<GameTask> tasks = currSeries.Tasks;

            int counter = 0;
            // -2 is a sentinel: LayOutClouds then emphasises indexes -2 and -3, which no item has.
            int activePosition = -2;

            CloudTaskItem exActiveCloud = null;

            bool firstIncomplete = true;

            foreach (CloudTaskItem newCloudScript in clouds)
            {
                if (counter >= tasks.Count)
                {
                    newCloudScript.gameObject.SetActive(false);
                }
                else
                {
                    GameTask currTaskData = tasks[counter++];

                    bool isActive = false;
                    // Every COMPLITE_AND_NOT_PROCESSED task counts as active, as does only the
                    // first NOT_COMPLITED one.
                    if (currTaskData.State == GameTaskState.COMPLITE_AND_NOT_PROCESSED 
                    || (currTaskData.State == GameTaskState.NOT_COMPLITED && firstIncomplete))
                    {
                        isActive = true;
                        firstIncomplete = false;
                    }
                    
                    newCloudScript.SetTask(currTaskData, isActive);
                    // counter was already incremented, so floating starts 0.4 s after binding for
                    // the first bubble, then 0.8 s, and so on.
                    newCloudScript.DelayFloating(counter * 0.4f);

                    // If the active task is the third one, counter is 3, so exActiveCloud is
                    // clouds[1] and activePosition is 2.
                    if (acvtiveTask == currTaskData)
                    {
                        if (counter > 1)
                            exActiveCloud = clouds[counter - 2];

                        activePosition = counter - 1;
                    }
                }
            }
            // The stagger continues past the tasks. With three tasks the equals sign floats at 1.6
            // s and the chest at 2.0 s.
            spriteEquals.DelayFloating((++counter) * 0.4f);
            chestGroup.DelayFloating((++counter) * 0.4f);

            LayOutClouds(activePosition);

            CheckLayerOnShow();


            // Waits for the slide-in, or only one frame when there is no animation.
            yield return StartCoroutine("ShowAnimate", !wasShown);

            if (acvtiveTask == null)
            {
                // The series is finished, so the bubble of the last task celebrates before
                // everything pops.
                exActiveCloud = clouds[tasks.Count - 1];
                exActiveCloud.AnimateDisactivate();

                yield return StartCoroutine("HighlightAndHideAll");
            }
            else
            {
                if (exActiveCloud != null)
                {
                    exActiveCloud.AnimateDisactivate();

                    // Lets most of the roughly 0.93 s celebration play before the next bubble
                    // grows.
                    yield return new WaitForSeconds(0.7f);
                }

                clouds[activePosition].SetActiveSelected(activePosition != 0);    //Первый в группе не анимируем
            }

            LayOutClouds(activePosition);

            isProcessing = false;
        }

        /// <summary>
        /// Each layout item's sizeProportion tweens over 0.7 s to 1.1 for the active index and the
        /// index before it, to 1 for the others, and is multiplied by 0.73 at index 4. For example,
        /// with activePosition 5, item 4 gets 1.1 × 0.73 = 0.803.
        /// </summary>
        private void LayOutClouds(int activePosition = -2)
        {
            int counter = 0;
            Tweener tweener = null;
            foreach (tk2dUILayoutItem item in layout.layoutItems)
            {
                // Kills tweens from the previous layout so they can't fight over sizeProportion.
                HOTween.Kill(item);

                float sizeProportion = 1f;

                if (counter == activePosition || counter == activePosition - 1)
                {
                    sizeProportion = SELECTED_ITEM_INTERVAL;
                }

                if (counter == 4)
                    sizeProportion *= LAST_ITEM_INTERVAL;

                tweener = HOTween.To(item, 0.7f, "sizeProportion", sizeProportion);
                if (tweener != null)
                {
                    tweener.ApplyCallback(CallbackType.OnUpdate, delegate()
                    {
                        // Unity's null comparison is true once this object is destroyed, so a
                        // tween outliving the controller stops refreshing.
                        if (mTransform != null)
                        {
                            layout.Refresh();
                        }
                    });
                }

                ++counter;
            }

            layout.Refresh();
        }

        private bool isGuiHidden = false;

        /// <summary>
        /// Hiding the GUI also hides the row, and the flag decides the layer in CheckLayerOnShow
        /// and ShowChestGroup.
        /// </summary>
        public void OnGuiHide(bool toHide)
        {
            isGuiHidden = toHide;

            IsShown = !toHide;
        }

        /// <summary>
        /// Every renderer under the parent goes to the GUI layer, or to layer 0 while the GUI is
        /// hidden.
        /// </summary>
        private void CheckLayerOnShow()
        {
            int newLayer = 0;
            if (!isGuiHidden)
                newLayer = LayerMask.NameToLayer("GUI");

            Renderer[] rendererArray = mTransform.parent.GetComponentsInChildren<Renderer>();
            int length = rendererArray.Length;
            for (int i = 0; i < length; i++)
            {
                rendererArray[i].gameObject.layer = newLayer;
            }
        }

        /// <summary>
        /// The property exposes layout.margin.x so that HOTween can tween it by name in
        /// ShowAnimate.
        /// </summary>
        public float cloudsSpacing
        {
            get { return layout.margin.x; }
            set
            {
                Vector2 v = layout.margin;
                v.x = value;
                layout.margin = v;
            }
        }

        /// <summary>
        /// On a fresh show, the chest is hidden and the margin grows from 0 back to its stored
        /// value over 1 s. Meanwhile the row slides in from x = -900 to its stored position, and
        /// the chest appears when the tween ends. Otherwise the chest is shown at once.
        /// </summary>
        private IEnumerator ShowAnimate(bool animate)
        {
            bool toShow = true;

            if (toShow && animate)
            {
                ShowChestGroup(false, false);

                cloudsSpacing = 0;
                Tweener cloudSlideTween = HOTween.To(this, EXPOSE_ANIMATION_TIME, "cloudsSpacing", originCloudsSpacing, false, EaseType.EaseInOutQuint, 0);
                cloudSlideTween.ApplyCallback(CallbackType.OnUpdate, delegate()
                {
                    layout.Refresh();
                });

                mTransform.localPosition = Vector3.left * 900f;
                HOTween.To(mTransform, EXPOSE_ANIMATION_TIME, "localPosition", originAnimatePosition,
                    false, EaseType.EaseInOutQuint, 0);

                layout.spacing = 0f;

                yield return StartCoroutine(cloudSlideTween.WaitForCompletion());

                ShowChestGroup();
            }
            else
            {
                ShowChestGroup(toShow, animate);

                yield return 0;
            }
        }

        private void ShowChestGroup(bool show = true, bool animate = true)
        {
            // A hidden controller forces the chest hidden, so late calls after Disable can't bring
            // it back.
            if (!isShown)
            {
                show = false;
                animate = false;
            }

            // Kills running chest tweens so a hide can't race a show.
            HOTween.Kill(chestGroup.transform);

            key3d.SetActive(show);

            if (show)
            {
                if (animate)
                {
                    chestGroup.transform.localScale = Vector3.zero;
                    HOTween.To(chestGroup.transform, 0.5f, "localScale", Vector3.one);

                    // Particles are spawned only while the main GUI is visible, 20 units along +z
                    // from the chest.
                    if (!MainGameFacade.Instance.MainGUIView.IsGUIHidden)
                        keyAppearParticles = GameUtils.SpawnEffectInPosition(CloudTasksEffectStorage.Instance.Effect_ChestAppear, chestGroup.transform.position + 20f * Vector3.forward);
                }
                else
                {
                    chestGroup.transform.localScale = Vector3.one;
                }

                ((MeshRenderer)chestGroup.GetComponentInChildren(typeof(MeshRenderer))).gameObject.layer = isGuiHidden ? 0 : LayerMask.NameToLayer("GUI");
            }
            else
            {
                if (animate)
                {
                    HOTween.To(chestGroup.transform, 0.8f, "localScale", Vector3.zero);
                }
                else
                {
                    chestGroup.transform.localScale = Vector3.zero;
                }

                if (keyAppearParticles != null)
                {
                    Destroy(keyAppearParticles);
                }
            }
        }

        /// <summary>
        /// The chest-appear effect spawned by ShowChestGroup, destroyed when the chest hides or
        /// Show runs.
        /// </summary>
        private GameObject keyAppearParticles;

        private bool wasShown = false;

        /// <summary>
        /// Closes the top popup and locks all input before the finale. For example, with five
        /// bubbles, the equals sign pops at about 1.225 s, the prize popup opens at about 1.425 s
        /// and the reset comes at about 2.825 s.
        /// </summary>
        private IEnumerator HighlightAndHideAll()
        {
            PopUpController topPopup = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
            if (topPopup != null)
            {
                topPopup.OnClose();
            }

            MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll(true);
            yield return new WaitForSeconds(0.1f);

            int counter = 0;
            foreach (CloudTaskItem cloud in clouds)
            {
                cloud.AnimateHighlightAndDestroy();
                cloud.SetLocked();
                cloud.isFloating = false;
                // Passing the bubble's index shifts the emphasised slot along the row as each
                // bubble pops.
                LayOutClouds(counter++);

                yield return new WaitForSeconds(0.225f);
            }
            spriteEquals.AnimateHighlightAndDestroy();

            yield return new WaitForSeconds(0.2f);
            MainGameFacade.Instance.MainGUIView.ChestPrizePopup.Show(key3d);

            ShowChestGroup(false);

            yield return new WaitForSeconds(1.4f);
            foreach (CloudTaskItem cloud in clouds)
            {
                cloud.Reset();
            }
            spriteEquals.Reset();

            MainGameFacade.Instance.MainGUIView.ShowTaskGroup(false);

            currSeries = null;
            // With inited set, this runs Disable, which clears the remaining state and stops
            // coroutines.
            IsShown = false;
        }
    }
}
