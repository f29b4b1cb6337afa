/*
 * Keeps a single persistent root object alive across scene loads and loads a configured scene on
 * request. Awake destroys any other object tagged DontDestroy before marking the assigned object
 * persistent, so loading this scene again does not leave two persistent roots.
 */
using UnityEngine;
using System.Collections.Generic;
using Zendanor.Core;

namespace Zendanor
{
    public class PreloaderController : MonoBehaviour
    {
        [SerializeField]
        GameObject dontDestroyOnLoadObject;

        [SerializeField]
        string nextLevel = string.Empty;


        //Awake
        void Awake()
        {
            ClearOfDontDestroyObj();
            DontDestroyOnLoad(dontDestroyOnLoadObject);
        }

        //Find and destroy garbage dontDestroyOnLoadObject obj
        void ClearOfDontDestroyObj()
        {
            //Finding game objs with tag DontDestroy
            GameObject[] findedObjs = GameObject.FindGameObjectsWithTag("DontDestroy");
            //List obj for destroing
            List<GameObject> garbageObjs = new List<GameObject>();

            //Check on garbage
            if(findedObjs.Length > 1)
            {
                // Cleanup runs only when more than one tagged object exists; a lone tagged object
                // is kept even if it is not the assigned one.
                for(int i = 0; i < findedObjs.Length; i++)
                {
                    if(findedObjs[i] != dontDestroyOnLoadObject)
                    {
                        garbageObjs.Add(findedObjs[i]);
                    }
                }

                for(int i = garbageObjs.Count - 1; i >= 0; i--)
                {
                    Destroy(garbageObjs[i]);
                }
            }
        }


        public void LoadNextLevel()
        {
            // The scene name comes from the serialized nextLevel field.
            Loader.LoadScene(nextLevel, false);
        }

    }
}
