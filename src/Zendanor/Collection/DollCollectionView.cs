/*
 * Keeps a static pointer to the most recently awoken instance and exposes its collection
 * controller; Instance stays null until some instance's Awake has run.
 */
using UnityEngine;
using Zendanor.Constants;
using Zendanor.Data;
using Zendanor.Core;
using CytaVan.Core;

namespace Zendanor.Collection
{
    public class DollCollectionView : MonoBehaviour {
        private static DollCollectionView _instance;

        [SerializeField] private DollCollectionController _dollCollection;

        public DollCollectionController DollCollection
        {
            get { return _dollCollection;}
        }

        void Awake()
        {
            _instance = this;
        }

        #region static method

        public static DollCollectionView Instance
        {
            get{return _instance;}
        }
        #endregion
    }
}
