/*
 * Carries a decor object along with a drag point and snaps it onto the nearest decor spot in
 * range. Trigger enter and exit events keep a list of overlapped decor spots. Each frame Update
 * places the carried object either on the closest listed spot or at the drag point, recording
 * which through IsMagneted. SetDecorItem assigns the carried object before a drag and DropItem
 * destroys it afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Zendanor.Core;

namespace Zendanor
{
    /**
     * Component that handles item hold-and-dragging
     */ 
    public class DragObject : MonoBehaviour
    {
        /**
         * Object original for dragging 
         */
        private MapDecor _mapDecor;
        /**
         * Object is set to magnetic state 
         */
        private bool _isMagneted = false;

        /// <summary>
        /// Only colliders tagged MapDecor are kept, each at most once.
        /// </summary>
        private List<MapDecor> _nearDecor = new List<MapDecor>();

        public GameObject Item
        {
            get
            {
                // Requires an item set through SetDecorItem; after DropItem the field is null.
                return _mapDecor.gameObject;
            }
        }

        public bool IsMagneted
        {
            get
            {
                return _isMagneted;
            }
        }
        
        /**
         * Call for setting obj
         */ 
        public void SetDecorItem(MapDecor decor)
        {
            // Forgets spots overlapped during an earlier drag.
            _nearDecor.Clear();

            if (_mapDecor != null)
            {
                Destroy(_mapDecor.gameObject);
            }

            _mapDecor = decor;
            // The item moves to the build_mode layer and is left inactive by this method.
            _mapDecor.gameObject.layer = LayerMask.NameToLayer("build_mode");
            _mapDecor.gameObject.SetActive(false);
        }

        /**
         * Reset object after draging
         */ 
        public void DropItem()
        {
            // Snap state resets and the carried object is destroyed, so Item needs a new
            // SetDecorItem afterwards.
            _isMagneted = false;

            if (_mapDecor != null)
            {
                Destroy(_mapDecor.gameObject);
                _mapDecor = null;
            }
        }


        public void SetRotation( Quaternion rotation )
        {
            if(_mapDecor != null)
            {
                _mapDecor.transform.rotation = rotation;
            }
        }

        public void SetPos( Vector3 pos )
        {
            StopAllCoroutines();
            // Only the drag point moves here; the carried item follows on the next Update.
            transform.position = pos;
        }

        //Update
        void Update()
        {
            if (_mapDecor != null)
            {
                if (_nearDecor.Count > 0)
                {
                    Vector3 posMagnet = GetNearPos(gameObject.transform.position, _nearDecor);
                    // A zero result means no spot was chosen, which also holds for a spot lying
                    // exactly at the world origin.
                    if (posMagnet != Vector3.zero)
                    {
                        _mapDecor.gameObject.transform.position = posMagnet;
                        _isMagneted = true;
                    }
                    else
                    {
                        _mapDecor.gameObject.transform.position = gameObject.transform.position;
                        _isMagneted = false;
                    }
                }
                else
                {
                    _mapDecor.gameObject.transform.position = gameObject.transform.position;
                    _isMagneted = false;
                }
            }
        }

        /**
         * Get vector3 position in point of nearest to dragged decor
         */ 
        private Vector3 GetNearPos(Vector3 sourcePos, List<MapDecor> decors)
        {
            // Squared distances skip the square root; the 99999 start means spots more than about
            // 316 units away are never picked. Example: a spot 3 units off scores 9 and loses to
            // one 2 units off scoring 4.
            float d = 99999.0f;
            Vector3 vMagnet = Vector3.zero;

            foreach (MapDecor decor in decors)
            {
                float dd = (decor.gameObject.transform.position - sourcePos).sqrMagnitude;
                if (dd < d)
                {
                    d = dd;
                    vMagnet = decor.gameObject.transform.position;
                }
            }

            return vMagnet;
        }

        //OnTriggerEnter
        void OnTriggerEnter(Collider puzzleElement)
        {
            if(puzzleElement.tag == "MapDecor" && !_nearDecor.Contains(puzzleElement.GetComponent<MapDecor>()))
            {
                _nearDecor.Add(puzzleElement.GetComponent<MapDecor>());
            }
        }

        //OnTriggerExit
        void OnTriggerExit(Collider puzzleElement)
        {
            if (puzzleElement.tag == "MapDecor" && _nearDecor.Contains(puzzleElement.GetComponent<MapDecor>()))
            {
                _nearDecor.Remove(puzzleElement.GetComponent<MapDecor>());
            }
        }

    }
}
