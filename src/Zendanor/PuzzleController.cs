/*
 * Owns one puzzle's elements on the map and tracks which are built. Init hides every decor, which
 * spawns its cover, then shows those listed as built. Taps on covers reach NeedBuildElement, which
 * passes the element to the puzzle manager, and BuildElement shows the piece, plays feedback and
 * reports the build as a quest event. SetWait turns chosen spots into magnet targets for dragging
 * after releasing earlier ones, and CheckAndSetStateBadgeTask flags the element the active quest
 * asks for.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;
using Zendanor.Data.Proxy;
using Zendanor.Constants;

namespace Zendanor
{
	/**
     * Component for working with puzzle 
     */ 
    public class PuzzleController : MonoBehaviour
    {
        /// <summary>
        /// Read by each child MapDecor through IdPuzzle and sent with build task events.
        /// </summary>
        [SerializeField]
        private int _id;// puzzle id
        [SerializeField]
        private int _level;

        [SerializeField]
        private List<PuzzleElement> _elements = new List<PuzzleElement>();
        /// <summary>
        /// Elements currently waiting, kept so the next SetWait can switch off their magnet
        /// colliders.
        /// </summary>
        private List<PuzzleElement> _targetTransforms = new List<PuzzleElement>();

        /// <summary>
        /// Set by CheckPuzzleComplete once no element is left unbuilt; nothing here clears it.
        /// </summary>
        private bool built;

        public int Id 
        {
            get
            {
                return _id;
            }
        }

        public int Level
        {
            get
            {
                return _level;
            }
        }

        public bool Built
        {
            get
            {
                return built;
            }
        }

        public List<PuzzleElement> Elements
        {
            get 
            {
                return _elements;
            }
        }

        /**
         * get active(built is false) elements 
         */ 
        public List<PuzzleElement> ActiveElements
        {
            get 
            {
                // A new list is built on every access.
                return _elements.FindAll((PuzzleElement element) => { return !element.built; });
            }
        }

        public PuzzleElement GetElementFromId(int elementId)
        {
            // Returns null when no element has this id; with duplicate ids the first wins.
            return _elements.Find((PuzzleElement e) => { return e.id == elementId; });
        }

        /**
         * Call on build element puzzle
         */ 
        public bool OnBuild(int puzzleId)
        {
            // The argument is matched against element ids; an unknown id throws, since Find
            // returns null.
            _elements.Find(e => e.id == puzzleId).built = true;
            return CheckPuzzleComplete();
        }

        /**
         * Checking whether the assembled puzzle
         */ 
        public bool CheckPuzzleComplete()
        {
            // Example: with three elements and two built, delta is 1 and built is unchanged; after
            // the third, delta is 0 and built becomes true.
            int delta = ActiveElements.Count;
            if (delta < 1)
            {
                built = true;
            }
            
            return built;
        }

        /**
         * Update level 
         */ 
        public void Bake()
        {

        }

        /**
         * Initialization of completed state
         */ 
        public void Init(List<int> idBuiltElements)
        {

            foreach (PuzzleElement element in _elements)
	        {
                // Hiding first gives every decor a cover; showing a built one then destroys its
                // cover and marks it built.
                element.decorOnMap.Hide();
	        }

            foreach(int idBuildElement in idBuiltElements)
            {
                PuzzleElement puzzleElement = _elements.Find((PuzzleElement e) => { return e.id == idBuildElement; });
                // Ids with no matching element are skipped.
                if (puzzleElement != null)
                {
                    puzzleElement.decorOnMap.Show();
                }
            }
        }

        public void SetWait( string nameObject )
        {
            // Earlier targets are released first, so only the current matches keep active magnet
            // colliders.
            foreach(PuzzleElement element in _targetTransforms)
            {
                element.decorOnMap.DropWaiting();
            }
            _targetTransforms.Clear();

            foreach(PuzzleElement element in _elements)
            {
                // Matches by the decor object's name, so every element sharing that name becomes a
                // target.
                if (element.decorOnMap.name == nameObject)
                {
                    _targetTransforms.Add(element);
                    element.decorOnMap.SetWait();
                }
            }
        }

        public void SetWait(int idElement)
        {
            foreach (PuzzleElement element in _targetTransforms)
            {
                element.decorOnMap.DropWaiting();
            }
            _targetTransforms.Clear();

            // An unknown id leaves no targets at all, since the old ones were already released.
            PuzzleElement puzzleElement = _elements.Find((PuzzleElement e) => { return e.id == idElement; });
            if(puzzleElement != null)
            {
                _targetTransforms.Add(puzzleElement);
                puzzleElement.decorOnMap.SetWait();
            }
        }
	
        /**
         * Set the coordinates and rotation of the element 
         */ 
        private GameObject  SetUpElement(PuzzleElement element)
        {
            // The copy is placed at the stored local pose under this puzzle.
            GameObject obj = Instantiate(element.decorSource) as GameObject;

            obj.transform.parent = transform;
            obj.transform.localPosition = element.positionLocal;
            obj.transform.localRotation = element.rotationLocal;

            return obj;
        }

        public void BuildElement(int idElement)
        {
            PuzzleElement puzzleElement = _elements.Find((PuzzleElement e) => { return e.id == idElement; });
            if (puzzleElement != null)
            {
                // The decor is shown first, then feedback plays, and the task event carries puzzle
                // id then element id, the order DecorCoverController reads.
                puzzleElement.decorOnMap.Show();
                puzzleElement.OnBuild();
                MonoSingleton<ProxyData>.Instance.OnGameTaskEvent(GameTaskKeys.BUILD_PUZZLE_ELEMENT, new int[] { Id, puzzleElement.id });
            }
        }

        public void SetId(int id)
        {
            _id = id;
        }

        public void SetLevel(int level)
        {
            _level = level;
        }

        public void ShowEffecActivate()
        {
            // Every element gets the selected effect, built or not.
            foreach(PuzzleElement el in _elements)
            {
                el.ShowEffectSelected();
            }
        }
        
        /**
         * Call on tap event on change obj
         */ 
        public void NeedBuildElement(int elementId)
        {
            PuzzleElement ele = _elements.Find((PuzzleElement e) => { return e.id == elementId; });
            if (ele != null)
            {
                // Unknown element ids do nothing.
                MonoSingleton<InsideDataController>.Instance.PuzzleManager.NeedBuildElement(ele, Id, true, true);
            }
        }

        public void CheckAndSetStateBadgeTask()
        {
            foreach(PuzzleElement element in _elements)
            {
                List<GameTask> tasks = MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().ToList();
                // Only the second task parameter, the element id, is compared here; the first, the
                // puzzle id, is not checked, and the task must still be NOT_COMPLITED.
                if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive() != null  &&
                    MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask != null &&
                    MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.State == GameTaskState.NOT_COMPLITED &&
                    MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT &&
                    ((int[])MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.parameters)[1] == element.id)
                {
                    
                    element.decorOnMap.ShowBadgeTask();
                    element.decorOnMap.ShowMarker();
                }
                else
                {
                    // All other elements lose badge and marker, so one call refreshes the whole
                    // puzzle.
                    element.decorOnMap.ShowBadgeTask(false);
                    element.decorOnMap.ShowMarker(false);
                }
            }
        }
    }
}
