/*
 * Loads a doll prefab from Resources when the object starts, instantiates it under this transform
 * and copies local scale, position and rotation from cachedTransformParams.
 */
using System;
using Zendanor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MiniGames.PetRescue
{
    public class DollLoader : MonoBehaviour
    {
        [SerializeField]
        private Transform cachedTransformParams;

        private String path;
        private Transform mTransform;

        private void Start()
        {
            path = "Prefabs/Factory/";
            mTransform = transform;

            string dollName = "prf_006_Peanut";

            CreateDoll(dollName);
        }

        private void CreateDoll(string name)
        {
            GameObject go = Resources.Load(path + "Dolls/" + name) as GameObject;

            // If no prefab exists at the path, nothing is created.
            if (go != null)
            {
                GameObject newDoll = Object.Instantiate(go) as GameObject;
                if (newDoll != null)
                {
                    Transform dt = newDoll.transform;
                    dt.parent = mTransform;
                    dt.localScale = cachedTransformParams.localScale;
                    dt.localPosition = cachedTransformParams.localPosition;
                    dt.localRotation = cachedTransformParams.localRotation;
                }
            }
        }
    }
}
