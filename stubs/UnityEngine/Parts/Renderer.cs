// Stand-in for Unity's Renderer and its mesh kinds: the switch, the materials and the sorting order; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        Renderer matsOwner; // the renderer whose own copies mats are; a clone shares them until it asks for its own

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>No mesh is held, so the bounds are a point at the object's position.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>As in Unity, material and materials give this renderer its own copies of the shared materials.</summary>
        public Material material { get { return Own()[0]; } set { Own()[0] = value; } }
        public Material[] materials { get { return Own(); } set { mats = value; matsOwner = this; } }
        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }

        Material[] Own()
        {
            if (matsOwner != this)
            {
                mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m));
                matsOwner = this;
            }
            return mats;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }
}
