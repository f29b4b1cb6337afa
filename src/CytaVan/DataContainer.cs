/*
 * Serializable root grouping player, inside and tutorial data; its constructor creates all three,
 * so a new container has no null section.
 */
using CytaVan.Core;
using Zendanor.Data;
using UnityEngine;

namespace CytaVan {
    [System.Serializable]
    public class DataContainer {

        public PlayerData playerData;
        public InsideData insideData;
        public TutorialData tutorialData;

        public DataContainer() {
            playerData = new PlayerData();
            insideData = new InsideData();
            tutorialData = new TutorialData();
        }


    }

}
