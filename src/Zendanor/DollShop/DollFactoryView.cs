/*
 * Gives other code a static handle to the shop scene's doll factory controller and GUI controller,
 * both assigned in the inspector.
 */
using UnityEngine;

namespace Zendanor.DollShop
{
    /// <summary>
    /// Catch the scene and share the main instances
    /// </summary>
    public class DollFactoryView : MonoBehaviour
    {
        private static DollFactoryView _instance;

        private void Awake()
        {
            // The last Awake to run wins, and Instance is null until one runs.
            _instance = this;
        }

        public static DollFactoryView Instance { get { return _instance; } }

        [SerializeField] private DollFactoryController _dollFactory;
        [SerializeField] private GUIFactoryController _guiController;
         
        public DollFactoryController DollFactory { get { return _dollFactory; } }
        public GUIFactoryController GUIController { get { return _guiController; } }
    }
}
