/*
 * Stand-in for the maker's rich-media ad SDK: there is no ad network here, so a show request is
 * only logged. IsNeedShowRmAfterTasksSeries is held for the game, which sets it when the last task
 * series is done and clears it when a doll is bought.
 */
using UnityEngine;

namespace CytaVan.Core
{
    public class CytaVanSDK : MonoBehaviour
    {
        public bool IsNeedShowRmAfterTasksSeries;

        public void RichMediaShowAfterMGNonTask()
        {
            Debug.Log("CytaVanSDK: rich media after a mini-game (none to show)");
        }

        public void RichMediaShowAfterTasksSeries()
        {
            Debug.Log("CytaVanSDK: rich media after task series, needed = " + IsNeedShowRmAfterTasksSeries + " (none to show)");
        }

        public void DisableRichmediaForSeconds()
        {
            Debug.Log("CytaVanSDK: rich media paused");
        }
    }
}
