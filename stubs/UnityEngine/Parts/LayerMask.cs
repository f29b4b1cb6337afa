// Stand-in for Unity's LayerMask: Unity's built-in layer names keep their numbers; another name takes the next free user layer.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
        };

        /// <summary>The layer's number, or -1 once all 32 layers are named.</summary>
        public static int NameToLayer(string layerName)
        {
            int at = layers.IndexOf(layerName);
            if (at >= 0 && layerName != "") return at;
            if (layers.Count == 32 || string.IsNullOrEmpty(layerName)) return -1;
            layers.Add(layerName);
            return layers.Count - 1;
        }
    }
}
